// Stand-in for the Unity engine's cameras, lights, materials, text, legacy animation, particles and
// immediate-mode GUI (not the engine and no renderer): they keep the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		static IEnumerable<Camera> Live ()
		{
			return Host.components.OfType<Camera> ().Where (c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);
		}

		public static Camera main { get { return Live ().FirstOrDefault (c => c.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return Live ().ToArray (); } }

		// x and y from 0 to 1 across the view, z the depth in front of the camera.
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2) * p.z;
			float w = h * Screen.width / Screen.height;
			return new Vector3 (0.5f + p.x / w / 2, 0.5f + p.y / h / 2, p.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		public void SetFloat (string property, float value) { floats[property] = value; }
		public float GetFloat (string property) { float f; return floats.TryGetValue (property, out f) ? f : 0; }
		// Nothing reads a colour property back, and no renderer draws it.
		public void SetColor (string property, Color value) { }
	}

	public static class RenderSettings
	{
		public static float fogDensity;
		public static Color fogColor;
		public static Material skybox = new Material ();
		internal static void Reset () { fogDensity = 0; fogColor = Color.black; skybox = new Material (); }
	}

	public class Font : Object { }

	public class Texture2D : Object
	{
		public Texture2D (int width, int height) { }
	}

	public class MeshRenderer : Behaviour { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material ();
	}

	public class AnimationState
	{
		public string name;
		public float length = 1;
		public float speed = 1;
		public float normalizedTime;
		public bool enabled;
	}

	// Legacy animation: clips play once through, at their speed, and then stop.
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState> ();

		public void AddClip (string name, float length) { states.Add (new AnimationState { name = name, length = length }); }

		public AnimationState this[string name] { get { return states.FirstOrDefault (s => s.name == name); } }
		public bool isPlaying { get { return states.Any (s => s.enabled); } }

		public bool Play (string name)
		{
			AnimationState state = this[name];
			if (state == null) {
				Debug.LogError ("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states.Where (s => s != state)) s.enabled = false;
			if (!state.enabled) state.normalizedTime = 0;
			state.enabled = true;
			return true;
		}

		public void CrossFade (string name) { Play (name); }
		public void Stop () { foreach (AnimationState s in states) Stop (s.name); }

		public void Stop (string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.enabled = false;
			s.normalizedTime = 0;
		}

		internal override void Tick (float deltaTime)
		{
			foreach (AnimationState s in states.Where (s => s.enabled)) {
				s.normalizedTime += deltaTime * s.speed / s.length;
				if (s.normalizedTime >= 1) Stop (s.name);
			}
		}

		internal override void CopyFrom (Component source)
		{
			foreach (AnimationState s in ((Animation)source).states) AddClip (s.name, s.length);
		}
	}

	// Alive while it is younger than its duration, or while a child system is.
	public class ParticleSystem : Component
	{
		public float duration = 1;
		float age;

		public bool IsAlive ()
		{
			return age < duration || transform.children.Any (t => t.GetComponent<ParticleSystem> () != null && t.GetComponent<ParticleSystem> ().IsAlive ());
		}

		internal override void Tick (float deltaTime) { age += deltaTime; }
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState ();
		public TextAnchor alignment;
	}

	public enum EventType { KeyDown, Layout, Repaint }

	// The event that OnGUI is being called for.
	public class Event
	{
		public static Event current = new Event ();
		public EventType type;
	}

	public static class GUI
	{
		// The one text field takes what was typed this frame, in its key event; a backspace removes a character.
		public static string TextField (Rect position, string text, int maxLength, GUIStyle style)
		{
			if (Event.current.type == EventType.KeyDown) text = Input.Typed (text);
			return text.Length > maxLength ? text.Substring (0, maxLength) : text;
		}
	}
}
