// Stand-in for the Prime31 plug-ins: OldPrime31.Json (handed on to System.Text.Json) and the Facebook sign-in.
// The Facebook stand-in is a sign-in service: a login grants the permissions it asks for, and a post answers its callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace OldPrime31
{
	public static class Json
	{
		// Hashtable, ArrayList, string, double or bool; null for text that is not JSON.
		public static object jsonDecode(string json)
		{
			try { return Cevir(JsonDocument.Parse(json).RootElement); }
			catch(JsonException) { return null; }
		}

		static object Cevir(JsonElement e)
		{
			switch(e.ValueKind)
			{
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach(JsonProperty p in e.EnumerateObject()) h[p.Name] = Cevir(p.Value);
				return h;
			case JsonValueKind.Array:
				return new ArrayList(e.EnumerateArray().Select(Cevir).ToArray());
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
			case JsonValueKind.False:
				return e.GetBoolean();
			default:
				return null;
			}
		}
	}
}

namespace Prime31
{
	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public static class FacebookCombo
	{
		internal static List<string> izinler;

		public static bool isSessionValid() { return izinler != null; }

		public static List<string> getSessionPermissions() { return izinler ?? new List<string>(); }

		public static void loginWithReadPermissions(string[] permissions)
		{
			izinler = permissions.ToList();
			Engine.Yaz("facebook login: " + string.Join(", ", permissions));
		}

		public static void logout()
		{
			izinler = null;
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			izinler = getSessionPermissions().Union(permissions).ToList();
			Engine.Yaz("facebook permissions: " + string.Join(", ", permissions));
		}
	}

	public class Facebook
	{
		public static Facebook instance = new Facebook();

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			if(!FacebookCombo.isSessionValid())
			{
				completionHandler("The user is not logged in", null);
				return;
			}
			Engine.Yaz("facebook post: image of " + image.Length + " bytes, \"" + message.Replace("\n", " ") + "\"");
			completionHandler(null, new Hashtable { { "id", image.Length.ToString() } });
		}
	}
}
