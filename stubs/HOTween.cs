// Stand-in for the HOTween tween engine: From and Kill, for a Vector3 property eased on its y axis, on the engine's frames.
using System.Collections.Generic;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { EaseOutSine }

	public class TweenParms
	{
		internal string ozellik;
		internal ABSTweenPlugin eklenti;
		public TweenParms Prop(string propName, ABSTweenPlugin plugin) { ozellik = propName; eklenti = plugin; return this; }
	}

	public static class HOTween
	{
		class Tween { public object hedef; public System.Reflection.PropertyInfo ozellik; public float bas, son, sure, gecen; }

		static List<Tween> tweenler = new List<Tween>();

		static HOTween() { Engine.Kare += Ilerlet; }

		// Eases the property from the plug's value back to where it is now.
		public static void From(object target, float duration, TweenParms parms)
		{
			var ozellik = target.GetType().GetProperty(parms.ozellik);
			float simdi = ((Vector3)ozellik.GetValue(target)).y;
			tweenler.Add(new Tween { hedef = target, ozellik = ozellik, bas = parms.eklenti.Baslangic(simdi), son = simdi, sure = duration });
			Ilerlet();
		}

		public static void Kill(object target)
		{
			tweenler.RemoveAll(t => t.hedef == target);
		}

		static void Ilerlet()
		{
			foreach(Tween t in tweenler.ToArray())
			{
				if((Object)t.hedef == null) { tweenler.Remove(t); continue; }
				float oran = System.Math.Min(1, t.gecen / t.sure);
				t.gecen += Time.deltaTime;
				Vector3 v = (Vector3)t.ozellik.GetValue(t.hedef);
				v.y = t.bas + (t.son - t.bas) * (float)System.Math.Sin(oran * System.Math.PI / 2);
				t.ozellik.SetValue(t.hedef, v);
				if(oran >= 1) tweenler.Remove(t);
			}
		}
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		internal abstract float Baslangic(float simdi);
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Y : Core.ABSTweenPlugin
	{
		float deger;
		bool goreli;

		/// <summary>
		/// Here easeType is ignored, and every tween eases as a sine ease-out from the
		/// sin(oran·π/2) curve. HOTween's plug-in uses the ease type it is given.
		/// </summary>
		public PlugVector3Y(float endVal, EaseType easeType, bool isRelative) { deger = endVal; goreli = isRelative; }

		internal override float Baslangic(float simdi) { return goreli ? simdi + deger : deger; }
	}
}
