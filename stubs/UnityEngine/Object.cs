// Stand-in for the Unity engine's objects (not the engine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and the Transform hierarchy. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : !IsNull (b) && ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return this == o as Object; }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object obj) { if (!IsNull (obj)) Host.destroyQueue.Add (obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			// The root of the target's hierarchy is kept, whatever object is passed in, while
			// Unity keeps only root objects and logs a warning when given a child.
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here: passing a component throws
			// InvalidCastException, whereas Unity clones that component's object and returns the
			// copy of the component.
			return Host.Clone ((GameObject)original, position, rotation);
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			IEnumerable<GameObject> live = Host.objects.Where (g => !g.destroyed && g.activeInHierarchy);
			if (type == typeof (GameObject)) return live.ToArray<Object> ();
			return live.SelectMany (g => g.components).Where (c => type.IsInstanceOfType (c)).ToArray<Object> ();
		}

		public static Object FindObjectOfType (Type type)
		{
			return FindObjectsOfType (type).FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool keep, prefab;
		bool active = true;
		string objectName;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			objectName = name;
			prefab = Host.prefabMode > 0;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			if (!prefab) Host.objects.Add (this);
		}

		public override string name { get { return objectName; } set { objectName = value; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public NetworkView networkView { get { return GetComponent<NetworkView> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (need.type) == null) AddComponent (need.type);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (!prefab) {
				Host.components.Add (c);
				if (Host.building > 0) Host.pendingAwake.Add (c);
				else if (activeInHierarchy) Host.Awake (c);
			}
			return c;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (c => !c.destroyed && type.IsInstanceOfType (c)); }
		public Component GetComponent (string type) { return components.FirstOrDefault (c => !c.destroyed && c.GetType ().Name == type); }

		public void SetActive (bool value)
		{
			if (active == value) return;
			active = value;
			if (value && !prefab) Host.AwakeHierarchy (this);
		}

		public void SetActiveRecursively (bool value)
		{
			for (int i = 0; i < transform.childCount; i++) transform.GetChild (i).gameObject.SetActiveRecursively (value);
			SetActive (value);
		}

		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy || destroyed) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) {
				MethodInfo m = Host.FindMethod (b.GetType (), methodName);
				if (m == null) continue;
				received = true;
				Host.Call (b, m, m.GetParameters ().Length == 1 ? new object[] { value } : new object[0]);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		// A path "A/B" names B under a parent A; a leading '/' asks for A at the root.
		public static GameObject Find (string name)
		{
			string[] path = name.Split ('/');
			foreach (GameObject g in Host.objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) {
					t = t.parent;
					i--;
				}
				if (i < 0 || (i == 0 && path[0] == "" && t == null)) return g;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Host.objects.Where (g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// Only the getter is overridden, so setting a component's name writes the base backing
		/// field and the game object keeps its name; in Unity that setter renames the game object.
		/// </summary>
		public override string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }
		public NetworkView networkView { get { return gameObject.networkView; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage (methodName, value, options);
		}

		// Engine work each frame (clips, particles); scripts use their own Update.
		internal virtual void Tick (float deltaTime) { }
		// Engine state that Instantiate copies beside the public fields.
		internal virtual void CopyFrom (Component source) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) { Host.AddInvoke (this, methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Host.AddInvoke (this, methodName, time, repeatRate); }

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (Host.Step (c)) Host.coroutines.Add (c);
			return c;
		}
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 hint;
		Quaternion hintRotation;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		// Nothing scales objects here, so every scale is one.
		public Vector3 lossyScale { get { return Vector3.one; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		// Angles read back as they were set while the rotation stays as they made it, as in Unity.
		public Vector3 localEulerAngles {
			get { return Same (hintRotation, localRot) ? hint : localRot.eulerAngles; }
			set {
				localRot = hintRotation = Quaternion.Euler (value);
				hint = value;
			}
		}

		static bool Same (Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		internal void Attach (Transform p)
		{
			parentTransform = p;
			if (p != null) p.children.Add (this);
		}

		public int childCount { get { return children.Count (c => !c.destroyed); } }
		public Transform GetChild (int index) { return children.Where (c => !c.destroyed).ElementAt (index); }

		public Transform FindChild (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				t = t.children.FirstOrDefault (c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * p; }
		public Vector3 InverseTransformPoint (Vector3 p) { return Quaternion.Inverse (rotation) * (p - position); }

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation (d);
		}

		public void Rotate (float x, float y, float z) { Rotate (x, y, z, Space.Self); }

		public void Rotate (float x, float y, float z, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRot = localRot * Quaternion.Euler (x, y, z);
			else rotation = Quaternion.Euler (x, y, z) * rotation;
		}

		internal override void CopyFrom (Component source)
		{
			Transform t = (Transform)source;
			localPos = t.localPos;
			localRot = t.localRot;
		}
	}
}
