// Stand-in for the Unity engine's media modules (textures, sprites, materials, renderers, audio, animation, canvas, colour strings): values are kept, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Textures keep only their size and format, plus a copy of the bytes of a loaded PNG. Sprites,
	/// materials, renderers and audio sources keep the values they are given. The animator records
	/// only the last state played and the bools set. The internal helpers read image sizes from PNG
	/// and JPEG headers, and build blank PNGs with zlib and CRC-32 for EncodeToPNG.
	/// </summary>
	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture()
		{
		}

		public virtual int width
		{
			get { return m_Width; }
		}

		public virtual int height
		{
			get { return m_Height; }
		}
	}

	public class Texture2D : Texture
	{
		const int BlankSize = 256;
		const int UnreadableSize = 8;

		byte[] png;

		public TextureFormat format { get; private set; }

		Texture2D() : this(BlankSize, BlankSize)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			format = textureFormat;
		}

		/// <summary>Takes a PNG or JPG: the texture gets the image's size; other data leaves a small placeholder image.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data != null && ImageFiles.ReadPngSize(data, out w, out h))
			{
				png = (byte[])data.Clone();
				m_Width = w;
				m_Height = h;
				return true;
			}
			png = null;
			if (data != null && ImageFiles.ReadJpegSize(data, out w, out h))
			{
				m_Width = w;
				m_Height = h;
				return true;
			}
			m_Width = m_Height = UnreadableSize;
			return false;
		}

		/// <summary>
		/// After a JPEG, or with no image loaded, the result is a fully transparent PNG of the
		/// texture's size, whereas Unity encodes the texture's actual pixels.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			if (png != null)
				return (byte[])png.Clone();
			return ImageFiles.BlankPng(m_Width, m_Height);
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		Sprite()
		{
			texture = (Texture2D)Engine.Create(typeof(Texture2D));
			rect = new Rect(0f, 0f, texture.width, texture.height);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		/// <summary>
		/// The pivot and pixelsPerUnit are dropped here, so the sprite has neither, whereas Unity
		/// keeps both on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null)
				throw new ArgumentNullException("texture");
			if (rect.x < 0f || rect.y < 0f || rect.width <= 0f || rect.height <= 0f || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
			{
				Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
				return null;
			}
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			return s;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		[SerializeField]
		Material[] m_Materials;
		readonly List<Material> instances = new List<Material>();

		public Material material
		{
			get
			{
				Material[] all = materials;
				return all.Length > 0 ? all[0] : null;
			}
			set
			{
				if (m_Materials == null || m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		/// <summary>The renderer's own copies of its materials (a material shared with others is copied at first read), as a new array.</summary>
		public Material[] materials
		{
			get
			{
				if (m_Materials == null)
					m_Materials = new Material[0];
				for (int i = 0; i < m_Materials.Length; i++)
				{
					if (m_Materials[i] != null && !instances.Contains(m_Materials[i]))
					{
						Material copy = new Material(m_Materials[i]);
						copy.name = m_Materials[i].name + " (Instance)";
						m_Materials[i] = copy;
						instances.Add(copy);
					}
				}
				return (Material[])m_Materials.Clone();
			}
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class AudioClip : Object
	{
		AudioClip()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField]
		float m_Volume = 1f;
		[SerializeField]
		float m_SpatialBlend;

		public AudioClip clip;

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float spatialBlend
		{
			get { return m_SpatialBlend; }
			set { m_SpatialBlend = Mathf.Clamp01(value); }
		}
	}

	public class AudioListener : Behaviour
	{
		static float listenerVolume = 1f;

		public static float volume
		{
			get { return listenerVolume; }
			set { listenerVolume = value; }
		}
	}

	public struct AnimatorStateInfo
	{
		internal int fullPathHash;

		public int nameHash
		{
			get { return fullPathHash; }
		}
	}

	public class Animator : Behaviour
	{
		const string BaseLayer = "Base Layer";

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		/// <summary>Host: the state last played on the base layer ("" before any).</summary>
		public string playingState { get; private set; } = "";

		public static int StringToHash(string name)
		{
			return (int)Crc32.Compute(System.Text.Encoding.UTF8.GetBytes(name));
		}

		public void Play(string stateName)
		{
			playingState = stateName.StartsWith(BaseLayer + ".") ? stateName.Substring(BaseLayer.Length + 1) : stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (layerIndex == 0 && playingState != "")
				info.fullPathHash = StringToHash(BaseLayer + "." + playingState);
			return info;
		}

		public void StopPlayback()
		{
			// Playback of a recording is never started here, so there is nothing to stop.
		}

		/// <summary>
		/// Any name is stored here, whereas Unity sets only parameters defined in the animator's
		/// controller and warns about an unknown name.
		/// </summary>
		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}
	}

	public class Canvas : Behaviour
	{
	}

	public static class ColorUtility
	{
		/// <summary>The colour as hex "RRGGBBAA", each channel rounded to a byte.</summary>
		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
		}
	}

	internal static class Crc32
	{
		static readonly uint[] table = MakeTable();

		static uint[] MakeTable()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		public static uint Compute(byte[] data)
		{
			return Compute(data, 0, data.Length);
		}

		public static uint Compute(byte[] data, int offset, int count)
		{
			uint c = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
				c = table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}
	}

	internal static class ImageFiles
	{
		static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		static int BigEndian(byte[] d, int at, int size)
		{
			int v = 0;
			for (int i = 0; i < size; i++)
				v = (v << 8) | d[at + i];
			return v;
		}

		/// <summary>The size in a PNG's IHDR chunk, which must come first after the signature.</summary>
		public static bool ReadPngSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d.Length < 24)
				return false;
			for (int i = 0; i < PngSignature.Length; i++)
			{
				if (d[i] != PngSignature[i])
					return false;
			}
			if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R')
				return false;
			width = BigEndian(d, 16, 4);
			height = BigEndian(d, 20, 4);
			return width > 0 && height > 0;
		}

		/// <summary>The size in a JPEG's first start-of-frame segment.</summary>
		public static bool ReadJpegSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int at = 2;
			while (at + 4 <= d.Length)
			{
				if (d[at] != 0xFF)
					return false;
				byte marker = d[at + 1];
				if (marker == 0xFF)
				{
					at++;
					continue;
				}
				if (marker == 0xD9 || marker == 0xDA)
					return false;
				int length = BigEndian(d, at + 2, 2);
				bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (startOfFrame)
				{
					if (at + 9 > d.Length)
						return false;
					height = BigEndian(d, at + 5, 2);
					width = BigEndian(d, at + 7, 2);
					return width > 0 && height > 0;
				}
				at += 2 + length;
			}
			return false;
		}

		/// <summary>A valid PNG of the size, every pixel transparent black.</summary>
		public static byte[] BlankPng(int width, int height)
		{
			MemoryStream file = new MemoryStream();
			file.Write(PngSignature, 0, PngSignature.Length);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, width);
			WriteBigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(file, "IHDR", header);
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++)
					z.Write(row, 0, row.Length);
			}
			Chunk(file, "IDAT", packed.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static void WriteBigEndian(byte[] d, int at, int v)
		{
			d[at] = (byte)(v >> 24);
			d[at + 1] = (byte)(v >> 16);
			d[at + 2] = (byte)(v >> 8);
			d[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			WriteBigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			WriteBigEndian(chunk, 8 + data.Length, (int)Crc32.Compute(chunk, 4, 4 + data.Length));
			s.Write(chunk, 0, chunk.Length);
		}
	}
}
