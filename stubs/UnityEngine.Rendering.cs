// Stand-in for the game engine's rendering and sound classes (UnityEngine). Nothing is drawn or
// heard: renderers, meshes, materials, text meshes, particle systems and audio sources keep the
// state the game gives them, and the camera maps screen points into the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class Material : Object
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public Material() { name = "Material"; }

		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetColor(string property, Color value) { values[property] = value; }
		public Color GetColor(string property) { object v; return values.TryGetValue(property, out v) ? (Color)v : new Color(0f, 0f, 0f, 0f); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color32[] colors32 = new Color32[0];
		public Vector3[] normals = new Vector3[0];

		/// <summary>One normal a vertex, from the triangle it belongs to.</summary>
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]];
				Vector3 n = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a).normalized;
				normals[triangles[i]] = normals[triangles[i + 1]] = normals[triangles[i + 2]] = n;
			}
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors32 = new Color32[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class ParticleSystem : Component
	{
		private bool playing;

		public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>A perspective camera: x and y in pixels, z the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfHeight = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * halfWidth, (p.y / Screen.height * 2f - 1f) * halfHeight, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		private bool playing;
		private bool paused;

		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get { return playing && !paused; } }

		/// <summary>The clips played over whatever plays, in order.</summary>
		internal List<AudioClip> oneShots = new List<AudioClip>();

		public void Play() { playing = clip != null; paused = false; }
		public void PlayOneShot(AudioClip oneShot) { oneShots.Add(oneShot); }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
	}
}
