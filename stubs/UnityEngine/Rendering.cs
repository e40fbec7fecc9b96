// Stands in for part of the Unity engine: renderers, materials, textures, lights and effects. Nothing is
// drawn; their state is kept plainly.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		// One Material per renderer, made on first use.
		public Material material { get => mat ??= new Material { name = name }; set => mat = value; }
		public Material[] materials { get => new[] { material }; set => mat = value.Length > 0 ? value[0] : null; }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] data;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		// Keeps the bytes; a PNG gives the texture its size (from the IHDR chunk).
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return false;
			width = BigEndian(bytes, 16);
			height = BigEndian(bytes, 20);
			return true;
		}

		// The loaded bytes, or a blank (transparent) PNG of the texture's size.
		public byte[] EncodeToPNG()
		{
			if (data != null) return data;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			Put(ihdr, 0, width); Put(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
			Chunk(png, "IHDR", ihdr);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				zs.Write(new byte[(1 + width * 4) * height]); // filter byte 0 + zero pixels, each row
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] body)
		{
			var head = new byte[8];
			Put(head, 0, body.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head);
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			void Crc(byte[] b, int from) { for (int i = from; i < b.Length; i++) { crc ^= b[i]; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; } }
			Crc(head, 4);
			Crc(body, 0);
			var tail = new byte[4];
			Put(tail, 0, (int)~crc);
			s.Write(tail);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public class Light : Behaviour { }
	public class LensFlare : Behaviour { }

	public class ParticleSystem : Component
	{
		bool playing = true; // playOnAwake
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Pause() => playing = false;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
