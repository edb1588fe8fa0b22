// Stand-in for Unity's built-in components and assets: Camera, Rigidbody, renderers, materials, textures,
// TextMesh, Animation and audio. Nothing is drawn or heard: what a player would see or hear is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The scene's camera named "Main Camera", as Unity's MainCamera tag.
		public static Camera mainCamera
		{
			get { return Engine.nesneler.Where(g => g.name == "Main Camera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public enum RigidbodyConstraints { None, FreezeRotation = 112 }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	// Moves under gravity and forces on each fixed step of Engine.Adim, while it is not kinematic.
	public class Rigidbody : Component
	{
		bool kinematik;
		public float mass = 1;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public bool isKinematic
		{
			get { return kinematik; }
			set { kinematik = value; if(value) velocity = Vector3.zero; }
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		// A force for one fixed step.
		public void AddForce(Vector3 force)
		{
			// In this stub the force changes velocity at once, using a fixed 0.02 s step, and
			// constraints are ignored; Unity applies the force during its own physics step.
			if(!kinematik) velocity = velocity + force * (0.02f / mass);
		}

		public void AddRelativeForce(Vector3 force)
		{
			AddForce(transform.rotation * force);
		}
	}

	public class Renderer : Component
	{
		Material malzeme;
		public bool enabled = true;
		public Material material
		{
			get { return malzeme ?? (malzeme = new Material(null) { name = name }); }
			set { malzeme = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
		/// <summary>
		/// This stub ignores the shader argument, while Unity builds the material from that shader.
		/// </summary>
		public Material(Shader shader) { }

		public void SetTexture(string propertyName, Texture texture)
		{
			if(propertyName == "_MainTex") mainTexture = texture;
			Engine.Yaz(name + " wears " + (texture == null ? "nothing" : texture.name));
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 = 3 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	// A blank texture: with no renderer, what is read from a render texture is black.
	public class Texture2D : Texture
	{
		byte[] pikseller;

		/// <summary>
		/// Format and mipmap are ignored here: every texture holds three bytes per pixel.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false)
		{
			this.width = width;
			this.height = height;
			pikseller = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream ham = new MemoryStream();
			using(ZLibStream z = new ZLibStream(ham, CompressionLevel.Optimal))
				for(int y = 0; y < height; y++)
				{
					z.WriteByte(0);
					z.Write(pikseller, y * width * 3, width * 3);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Parca(png, "IHDR", Buyuk(width).Concat(Buyuk(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Parca(png, "IDAT", ham.ToArray());
			Parca(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] Buyuk(uint n) { return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }; }
		static byte[] Buyuk(int n) { return Buyuk((uint)n); }

		static void Parca(Stream s, string tur, byte[] veri)
		{
			byte[] govde = System.Text.Encoding.ASCII.GetBytes(tur).Concat(veri).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach(byte b in govde)
			{
				crc ^= b;
				for(int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			s.Write(Buyuk(veri.Length));
			s.Write(govde);
			s.Write(Buyuk(~crc));
		}
	}

	public class TextMesh : Component
	{
		string yazi = "";
		public string text { get { return yazi; } set { yazi = value; Engine.Yaz("[" + name + "] " + value); } }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationState> durumlar = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get { AnimationState d; if(!durumlar.TryGetValue(name, out d)) durumlar[name] = d = new AnimationState(); return d; }
		}

		public bool Play() { return Play(name); }

		public bool Play(string animation)
		{
			Engine.Yaz(name + " plays " + animation);
			return true;
		}

		/// <summary>
		/// Stop does nothing in this stub; Unity stops every animation playing on the object.
		/// </summary>
		public void Stop() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		/// <summary>
		/// This stub ignores volumeScale, which Unity uses to scale the sound's volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			Engine.Yaz("sound " + (clip == null ? "(none)" : clip.name));
		}
	}
}
