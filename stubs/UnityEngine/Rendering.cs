// Stand-in for the Unity engine: rendering data (materials, renderers, meshes, textures). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => colors["_Color"] = value; }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material sharedMaterial { get => mat; set => mat = value; }

		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (mat == null || mat.owner != this)
				{
					mat = mat == null ? new Material() : new Material(mat) { name = mat.name + " (Instance)" };
					mat.owner = this;
				}
				return mat;
			}
			set => mat = value;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		/// <summary>
		/// A plain field: reading it returns the assigned Mesh itself, whereas Unity's
		/// MeshFilter.mesh returns this filter's own copy of the shared mesh, or a new mesh if none
		/// is set.
		/// </summary>
		public Mesh mesh;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];

		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
		/// <summary>
		/// Indices are not checked against the vertex count here, while Unity rejects triangles
		/// that refer past the last vertex.
		/// </summary>
		public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
		/// <summary>
		/// Changes only through RecalculateBounds here, while Unity recalculates bounds when
		/// triangles are assigned.
		/// </summary>
		public Bounds bounds;

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = verts[0], hi = verts[0];
			foreach (Vector3 v in verts)
			{
				lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
				hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
			}
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		// Each vertex gets the average of the unit normals of the triangles that use it (clockwise = front).
		public void RecalculateNormals()
		{
			norms = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 n = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]).normalized;
				for (int j = 0; j < 3; j++) norms[tris[i + j]] += n;
			}
			for (int i = 0; i < norms.Length; i++) norms[i] = norms[i].normalized;
		}
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			// Format and mipmap are ignored: pixels stay full float Colors, so GetPixel returns
			// exactly what SetPixel stored, where Unity's RGBA32 rounds each channel to 8 bits.
			this.width = width; this.height = height; pixels = new Color[width * height];
		}

		// Coordinates outside the texture repeat (the default wrap mode); y = 0 is the bottom row.
		int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;
		public void SetPixel(int x, int y, Color c) { pixels[Index(x, y)] = c; }
		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void Apply() { }   // no GPU to upload to: pixels are kept on this side only

		static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[(width * 4 + 1) * height];
			for (int row = 0, o = 0; row < height; row++)
			{
				raw[o++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - row) * width + x];
					raw[o++] = B(c.r); raw[o++] = B(c.g); raw[o++] = B(c.b); raw[o++] = B(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;   // 8 bits, RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static uint ReadBE(byte[] b, int o) => (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]);

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] buf = new byte[data.Length + 12];
			BE(buf, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buf, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BE(buf, 8 + data.Length, ~crc);
			s.Write(buf, 0, buf.Length);
		}

		// Reads a PNG file: size from IHDR; pixels when 8-bit, non-interlaced grey/RGB/grey-alpha/RGBA.
		internal static Texture2D FromPngFile(string path)
		{
			byte[] f = File.ReadAllBytes(path);
			MemoryStream idat = new MemoryStream();
			int w = 0, h = 0, depth = 0, type = 0, lace = 0;
			for (int o = 8; o + 8 <= f.Length;)
			{
				int len = (int)ReadBE(f, o);
				string t = System.Text.Encoding.ASCII.GetString(f, o + 4, 4);
				if (t == "IHDR") { w = (int)ReadBE(f, o + 8); h = (int)ReadBE(f, o + 12); depth = f[o + 16]; type = f[o + 17]; lace = f[o + 20]; }
				else if (t == "IDAT") idat.Write(f, o + 8, len);
				o += len + 12;
			}
			Texture2D tex = new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(path) };
			int ch = type == 0 ? 1 : type == 2 ? 3 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (depth != 8 || lace != 0 || ch == 0) return tex;
			idat.Position = 0;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
			byte[] d = raw.ToArray();
			int stride = w * ch;
			byte[] prev = new byte[stride], cur = new byte[stride];
			for (int row = 0; row < h; row++)
			{
				int filter = d[row * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					int pred = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					cur[i] = (byte)(d[row * (stride + 1) + 1 + i] + pred);
				}
				for (int x = 0; x < w; x++)
				{
					int i = x * ch;
					float g = cur[i] / 255f;
					tex.pixels[(h - 1 - row) * w + x] = ch < 3 ? new Color(g, g, g, ch == 2 ? cur[i + 1] / 255f : 1f)
						: new Color(g, cur[i + 1] / 255f, cur[i + 2] / 255f, ch == 4 ? cur[i + 3] / 255f : 1f);
				}
				(prev, cur) = (cur, prev);
			}
			return tex;
		}
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Terrain : Behaviour { }
	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
