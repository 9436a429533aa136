// Stand-in for the Unity engine: plain value holders (animation, audio, rendering, camera, screen,
// lights, text meshes, particles, terrain, render settings). They keep what the scripts set; nothing
// is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum RenderTextureFormat { Default }
	public enum RenderTextureReadWrite { Default }

	// Asset types: plain objects the host may create.
	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { }
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public class AudioClip : Object
	{
		// Seconds; 0 means an endless placeholder clip.
		public float length { get; set; }
	}

	public class AnimationClip : Object
	{
		// The root's mean velocity in the object's own axes while the clip plays: placeholder clip
		// data that the host sets.
		public Vector3 averageSpeed;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class TextAsset : Object
	{
		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class Shader : Object
	{
		private static readonly HashSet<string> keywords = new HashSet<string>();

		public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Vector2 mainTextureOffset;
		internal Renderer owner;

		public Material() { }

		public Material(Material source)
		{
			this.name = source.name;
			this.vectors = new Dictionary<string, Vector4>(source.vectors);
			this.mainTextureOffset = source.mainTextureOffset;
		}

		public Color color
		{
			get { return this.GetColor("_Color"); }
			set { this.SetColor("_Color", value); }
		}

		public void SetColor(string name, Color value) { this.vectors[name] = new Vector4(value.r, value.g, value.b, value.a); }

		public Color GetColor(string name)
		{
			Vector4 v;
			return this.vectors.TryGetValue(name, out v) ? new Color(v.x, v.y, v.z, v.w) : Color.white;
		}

		public void SetVector(string name, Vector4 value) { this.vectors[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (this.sharedMaterial == null || this.sharedMaterial.owner != this)
				{
					Material copy = this.sharedMaterial == null ? new Material() : new Material(this.sharedMaterial);
					copy.name = copy.name + " (Instance)";
					copy.owner = this;
					this.sharedMaterial = copy;
				}
				return this.sharedMaterial;
			}
			set { this.sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public struct AnimatorStateInfo
	{
		private string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name) { return this.state == name; }
	}

	// Keeps parameters and the state set by CrossFade; there are no transitions. A state whose clip
	// carries motion moves the object (root motion).
	public class Animator : Behaviour
	{
		[System.NonSerialized] private Dictionary<string, float> floats = new Dictionary<string, float>();
		[System.NonSerialized] private string state = "";
		public float speed = 1f;
		public AnimatorCullingMode cullingMode;
		public RuntimeAnimatorController runtimeAnimatorController;

		// Once a frame: the current clip's velocity, in the object's own axes, moves it through its
		// character controller, or its transform when it has none.
		internal void MoveRoot(float dt)
		{
			if (this.runtimeAnimatorController == null)
				return;
			foreach (AnimationClip clip in this.runtimeAnimatorController.animationClips)
			{
				if (clip.name != this.state)
					continue;
				Vector3 motion = this.transform.TransformDirection(clip.averageSpeed) * (this.speed * dt);
				CharacterController controller = this.GetComponent<CharacterController>();
				if (controller)
					controller.Move(motion);
				else
					this.transform.position += motion;
			}
		}

		public void SetFloat(string name, float value) { this.floats[name] = value; }

		public float GetFloat(string name)
		{
			float v;
			return this.floats.TryGetValue(name, out v) ? v : 0f;
		}

		public void CrossFade(string stateName, float transitionDuration) { this.state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(this.state); }

		public bool IsInTransition(int layerIndex) { return false; }

		public void StopPlayback() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		[System.NonSerialized] private bool playing;
		[System.NonSerialized] private float startTime;

		// Playing lasts until Stop, or until a non-looping clip of known length has run out.
		public bool isPlaying
		{
			get
			{
				if (!this.playing || !this.isActiveAndEnabled)
				{
					return false;
				}
				return this.loop || this.clip == null || this.clip.length <= 0f || Time.time - this.startTime < this.clip.length;
			}
		}

		public void Play()
		{
			this.playing = true;
			this.startTime = Time.time;
		}

		public void Stop() { this.playing = false; }

		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects)
				{
					if (go.activeInHierarchy && go.CompareTag("MainCamera"))
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
						{
							return c;
						}
					}
				}
				return null;
			}
		}

		// A ray from the camera's position through the screen point; the screen centre gives forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(0.5f * this.fieldOfView * Mathf.Deg2Rad);
			float x = (2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height;
			float y = (2f * position.y / Screen.height - 1f) * tan;
			return new Ray(this.transform.position, this.transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 576;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public class Light : Behaviour { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor anchor;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class EllipsoidParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 worldVelocity;
	}

	public class Terrain : Behaviour
	{
		public float heightmapPixelError = 5f;
		public float treeBillboardDistance = 50f;
		public float treeDistance = 5000f;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity = 0.01f;
	}
}
