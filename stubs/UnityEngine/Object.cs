// Stand-in for Unity's objects: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Only what the game's scripts call; the player loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		string ad = "";
		internal bool yokEdildi;

		public virtual string name { get { return ad; } set { ad = value; } }

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aYok = (object)a == null || a.yokEdildi;
			bool bYok = (object)b == null || b.yokEdildi;
			if(aYok || bYok) return aYok && bYok;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Unlike Unity, which delays destruction until after the current frame's updates, this
		/// stub marks the object destroyed at once, so it compares equal to null on the very next
		/// line.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if(obj != null) obj.YokEt();
		}

		/// <summary>
		/// Destroying a component here only sets its flag and leaves it in its GameObject's
		/// component list, so GetComponent can still return it (comparing equal to null); Unity
		/// removes the component.
		/// </summary>
		internal virtual void YokEt() { yokEdildi = true; }

		// Only prefabs from Resources can be instantiated: each copy is built anew from its description.
		public static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			if(prefab == null || prefab.prefab.ValueKind != JsonValueKind.Object) throw new ArgumentException("The Object you want to instantiate is null or not a prefab.");
			GameObject kopya = Engine.Insa(() => Resources.Kur(prefab.prefab, null));
			kopya.name = prefab.name + "(Clone)";
			return kopya;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject kopya = (GameObject)Instantiate(original);
			kopya.transform.position = position;
			kopya.transform.rotation = rotation;
			return kopya;
		}
	}

	public sealed class GameObject : Object
	{
		public Transform transform;
		internal List<Component> bilesenler = new List<Component>();
		internal bool aktif = true;
		internal JsonElement prefab;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			bilesenler.Add(transform);
			Engine.nesneler.Add(this);
		}

		internal GameObject(string name, JsonElement prefab)
		{
			this.name = name;
			this.prefab = prefab;
		}

		public bool activeInHierarchy { get { return aktif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public bool active
		{
			get { return aktif; }
			set
			{
				if(aktif != value) Engine.Degistir(this, () => aktif = value, (value ? "show " : "hide ") + name);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.Degistir(this, () => { foreach(GameObject g in Alt()) g.aktif = state; }, aktif != state ? (state ? "show " : "hide ") + name : null);
		}

		internal List<GameObject> Alt()
		{
			List<GameObject> liste = new List<GameObject> { this };
			foreach(Transform t in transform) liste.AddRange(t.gameObject.Alt());
			return liste;
		}

		public static GameObject Find(string name)
		{
			return Engine.nesneler.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T>() where T : Component
		{
			return bilesenler.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			bilesenler.Add(c);
			Engine.Uyandir(this, false);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool alan = false;
			foreach(MonoBehaviour m in bilesenler.OfType<MonoBehaviour>().ToArray())
				alan |= m.Cagir(methodName, value);
			// Unity reports a missing receiver as an error, while this stub writes it as an
			// ordinary log line.
			if(!alan) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		internal override void YokEt()
		{
			if(yokEdildi) return;
			foreach(GameObject g in Alt())
			{
				foreach(MonoBehaviour m in g.bilesenler.OfType<MonoBehaviour>())
				{
					if(m.uyandi && m.enabled && g.activeInHierarchy) m.Cagir("OnDisable");
					if(m.uyandi) m.Cagir("OnDestroy");
				}
			}
			foreach(GameObject g in Alt())
			{
				g.yokEdildi = true;
				Engine.nesneler.Remove(g);
			}
			if(transform.parent != null) transform.parent.cocuklar.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Behaviour : Component
	{
		bool acik = true;

		public bool enabled
		{
			get { return acik; }
			set
			{
				if(acik == value) return;
				acik = value;
				MonoBehaviour m = this as MonoBehaviour;
				if(m != null && m.uyandi && gameObject.activeInHierarchy) m.Cagir(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool uyandi, basladi;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Surdur(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.cagrilar.Add(new Engine.Cagri { davranis = this, metod = methodName, zaman = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.cagrilar.RemoveAll(c => c.davranis == this && c.metod == methodName);
		}

		static Dictionary<string, System.Reflection.MethodInfo> metodlar = new Dictionary<string, System.Reflection.MethodInfo>();

		// Calls a method by name, private ones too, with its one optional argument; false when there is none.
		internal bool Cagir(string ad, object deger = null)
		{
			string anahtar = GetType().FullName + "." + ad;
			System.Reflection.MethodInfo m;
			if(!metodlar.TryGetValue(anahtar, out m))
			{
				for(Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == ad && x.GetParameters().Length <= 1);
				metodlar[anahtar] = m;
			}
			if(m == null) return false;
			var p = m.GetParameters();
			if(p.Length == 1 && deger is string && p[0].ParameterType != typeof(string))
				deger = Convert.ChangeType(deger, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			object sonuc = m.Invoke(this, p.Length == 0 ? null : new[] { deger });
			if(sonuc is IEnumerator) StartCoroutine((IEnumerator)sonuc);
			return true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform ebeveyn;
		internal List<Transform> cocuklar = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Unity's parent setter keeps the world position, rotation and scale by adjusting the
		/// local values. This stub keeps the local values instead, so the world pose follows the
		/// new parent.
		/// </summary>
		public Transform parent
		{
			get { return ebeveyn; }
			set
			{
				Engine.Degistir(gameObject, () =>
				{
					if(ebeveyn != null) ebeveyn.cocuklar.Remove(this);
					ebeveyn = value;
					if(value != null) value.cocuklar.Add(this);
				});
			}
		}

		// A copy, so that children can be destroyed while looping over them.
		public IEnumerator GetEnumerator() { return cocuklar.ToList().GetEnumerator(); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach(string ad in name.Split('/'))
			{
				t = t.cocuklar.FirstOrDefault(c => c.name == ad);
				if(t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			get { return ebeveyn == null ? localPosition : ebeveyn.rotation * Vector3.Scale(ebeveyn.Olcek, localPosition) + ebeveyn.position; }
			set { localPosition = ebeveyn == null ? value : Vector3.Scale(Vector3.Ters(ebeveyn.Olcek), Quaternion.Inverse(ebeveyn.rotation) * (value - ebeveyn.position)); }
		}

		Vector3 Olcek { get { return ebeveyn == null ? localScale : Vector3.Scale(ebeveyn.Olcek, localScale); } }

		public Quaternion rotation
		{
			get { return ebeveyn == null ? localRotation : ebeveyn.rotation * localRotation; }
			set { localRotation = ebeveyn == null ? value : Quaternion.Inverse(ebeveyn.rotation) * value; }
		}

		/// <summary>
		/// Both Euler-angle properties can only be set in this stub, while Unity's can also be
		/// read.
		/// </summary>
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}
}
