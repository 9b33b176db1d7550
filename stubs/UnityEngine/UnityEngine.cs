// Stand-in for the Unity engine, a host that is not rebuilt here: only the members that src/ and
// the example call, with real vector maths, ray against box tests and a frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		/// <summary>
		/// Any index other than 0 or 1 gives z, and there is no setter; Unity throws for an index
		/// outside 0 to 2 and lets a component be set.
		/// </summary>
		public float this [int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
		}

		public Vector3 normalized {
			get { float m = Distance (this, new Vector3 ()); return m > 1e-5f ? this * (1f / m) : new Vector3 (); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float) Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float dist = Distance (current, target);
			return dist <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / dist);
		}

		public override string ToString () {
			return "(" + x.ToString ("F2") + ", " + y.ToString ("F2") + ", " + z.ToString ("F2") + ")";
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public float distance;
		public Transform transform;
	}

	public static class Time {
		/// <summary>
		/// Here a public field that Engine.frame sets each frame; in Unity it is a read-only
		/// property.
		/// </summary>
		public static float deltaTime;
	}

	public class WaitForSeconds {
		internal float left;

		public WaitForSeconds (float seconds) {
			left = seconds;
		}
	}

	// A collider is an axis-aligned box from its object's position and localScale, as a Unity cube has.
	public class BoxCollider : Component {
	}

	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			RaycastHit[] hits = RaycastAll (ray.origin, ray.direction, float.PositiveInfinity);
			hitInfo = hits.FirstOrDefault ();
			return hits.Length > 0;
		}

		// Every box the ray enters within maxDistance, nearest first; a box holding the origin is not hit.
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance) {
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (BoxCollider box in GameObject.active ().SelectMany (o => o.GetComponents<BoxCollider> ())) {
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					// Only the box's own localScale is used, so a parent's scale does not widen
					// it, unlike Unity, which uses the world scale.
					float lo = box.transform.position [i] - box.transform.localScale [i] / 2 - origin [i];
					float hi = lo + box.transform.localScale [i];
					if (d [i] == 0) {
						if (lo > 0 || hi < 0)
							far = -1;
						continue;
					}
					near = Math.Max (near, Math.Min (lo / d [i], hi / d [i]));
					far = Math.Min (far, Math.Max (lo / d [i], hi / d [i]));
				}
				if (near >= 0 && near <= far && near <= maxDistance)
					hits.Add (new RaycastHit { distance = near, transform = box.transform });
			}
			return hits.OrderBy (h => h.distance).ToArray ();
		}
	}

	public class Object {
		// A copy of the object with its components and children, active in the scene.
		public static GameObject Instantiate (GameObject original) {
			GameObject copy = clone (original, null);
			copy.name = original.name + "(Clone)";
			// The copy is always made active, unlike Unity, where a copy of an inactive object
			// stays inactive.
			copy.SetActive (true);
			return copy;
		}

		static GameObject clone (GameObject original, Transform parent) {
			GameObject copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.SetActive (original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip (1)) {
				// A shallow copy, so fields that point at the original's children still point at
				// them; Unity's copy points them at the new children.
				Component k = (Component) c.MemberwiseClone ();
				k.gameObject = copy;
				if (k is MonoBehaviour m)
					m.started = false;
				copy.components.Add (k);
			}
			foreach (Transform child in original.transform.children)
				clone (child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string name;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is called, and running coroutines go on,
		/// unlike Unity, which stops them.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () {
			return GetComponents<T> ().FirstOrDefault ();
		}

		internal IEnumerable<T> GetComponents<T> () {
			return components.OfType<T> ();
		}

		// The object, then its children depth-first, active ones only.
		public T[] GetComponentsInChildren<T> () {
			if (!activeSelf)
				return new T[0];
			return GetComponents<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		/// <summary>
		/// Any string works as a tag here; Unity throws for a tag not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return active ().Where (o => o.tag == tag).ToArray ();
		}

		internal static IEnumerable<GameObject> active () {
			return scene.Where (o => o.activeInHierarchy).ToList ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponentsInChildren<T> () {
			return gameObject.GetComponentsInChildren<T> ();
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		/// <summary>
		/// A world position that stays put when the parent moves, unlike Unity, where children move
		/// with their parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		public Vector3 forward;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		public void LookAt (Vector3 worldPosition) {
			forward = (worldPosition - position).normalized;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.resume (routine);
		}
	}

	// The engine's part: plays frames of the scene that the caller built.
	public static class Engine {
		static List<IEnumerator> routines = new List<IEnumerator> ();

		// Start for each enabled behaviour on an active object that has not started, then Update for
		// each, then the coroutines whose wait has run out.
		public static void frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			List<IEnumerator> waiting = routines.ToList ();
			List<MonoBehaviour> live = GameObject.active ().SelectMany (o => o.GetComponents<MonoBehaviour> ()).Where (b => b.enabled).ToList ();
			foreach (MonoBehaviour b in live.Where (b => !b.started)) {
				b.started = true;
				call (b, "Start");
			}
			foreach (MonoBehaviour b in live)
				call (b, "Update");
			foreach (IEnumerator r in waiting) {
				WaitForSeconds w = r.Current as WaitForSeconds;
				if (w != null && (w.left -= deltaTime) > 0)
					continue;
				routines.Remove (r);
				resume (r);
			}
		}

		public static void clear () {
			GameObject.scene.Clear ();
			routines.Clear ();
		}

		internal static void resume (IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add (routine);
		}

		static void call (MonoBehaviour b, string method) {
			// A Start that returns IEnumerator is called, but its result is dropped, whereas Unity
			// runs it as a coroutine.
			b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, null);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
}
