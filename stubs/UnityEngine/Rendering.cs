// Stand-in of Unity's cameras, materials, textures and image effects: nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// The camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach(Component component in Engine.components)
				{
					if(component is Camera camera && camera.tag == "MainCamera" && camera.gameObject.activeInHierarchy)
						return camera;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Shader : Object
	{
		public bool isSupported { get; set; } = true;
	}

	/// <summary>
	/// Keeps the vectors and textures set on it; an unset vector reads as zero.
	/// </summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; private set; }

		public void SetVector(string name, Vector4 value)
		{
			vectors[name] = value;
		}

		public Vector4 GetVector(string name)
		{
			vectors.TryGetValue(name, out Vector4 value);
			return value;
		}

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public enum RenderTextureFormat
	{
		Default
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public RenderTextureFormat format { get; private set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temporary)
		{
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture destination)
		{
		}

		public static void Blit(Texture source, RenderTexture destination, Material material, int pass)
		{
		}
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects
		{
			get { return true; }
		}

		public static bool supportsRenderTextures
		{
			get { return true; }
		}
	}

	public class Sprite : Object
	{
	}
}
