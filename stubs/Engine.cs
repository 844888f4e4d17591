// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform) and its player loop: scene loads, Awake/Start, frames, Invoke, coroutines and
// SendMessage. Only what the game's scripts call; the host controls are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		private string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destruction happens at once here: the object compares equal to null and a component
		/// leaves its GameObject straight away. Unity instead waits until after the current frame's
		/// update loop, so the object still reads as alive for the rest of that frame there.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject)
			{
				((GameObject)o).DestroyTree();
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (!IsNull(o))
			{
				o.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			go.persistent = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Active objects only, as in Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.active)
				{
					foreach (Component c in go.components)
					{
						if (type.IsInstanceOfType(c))
						{
							found.Add(c);
						}
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// This takes only a GameObject. Its children are not copied, and its components are
		/// shallow copies that share any list or array fields with the source. Unity also accepts a
		/// component (cloning that component's whole object), copies the whole hierarchy and gives
		/// the clone fresh serialized lists and arrays.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.layer = source.layer;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					copy.Attach((Component)c.MemberwiseClone());
				}
			}
			Engine.Awake(copy);
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		private bool _active = true;
		internal bool persistent;
		public int layer;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Attach(new Transform());
			if (inScene)
			{
				Engine.objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		// The object's own flag, as in Unity 3: a child of an inactive parent keeps its own.
		public bool active
		{
			get { return _active && !destroyed; }
			set
			{
				bool wake = value && !_active;
				_active = value;
				if (wake)
				{
					Engine.Awake(this);
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyTree();
			}
			destroyed = true;
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			Engine.objects.Remove(this);
		}

		internal bool Persists()
		{
			return persistent || (transform.parent != null && transform.parent.gameObject.Persists());
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.destroyed = false;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			if (active)
			{
				Engine.Awake(this);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		// Calls the method of that name on every MonoBehaviour of the object, whatever its access;
		// an inactive object gets nothing.
		public void SendMessage(string methodName, object value)
		{
			if (!active)
			{
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					received |= Engine.Call((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received)
			{
				Engine.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		/// <summary>
		/// The name is matched whole, so a name such as "a/b" finds nothing unless an object bears
		/// exactly that name. Unity reads '/' as a step down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.active && go.name == name)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Component GetComponent(string type) { return gameObject.GetComponent(type); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field, so changing it calls no OnEnable or OnDisable, which Unity would
		/// call. Here it only keeps Start and the frame messages sent through Each from reaching
		/// the behaviour.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Pending(this, methodName, Engine.time + time));
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(p => p.owner == this && p.method == methodName);
		}

		// Runs to the first yield now, then a step each frame.
		public void StartCoroutine(IEnumerator routine)
		{
			// Whatever the routine yields is never read, so null, WaitForSeconds or a nested
			// routine all resume it on the next frame, where Unity would wait as the yielded value
			// says. No Coroutine is handed back either.
			Engine.Pending p = new Engine.Pending(this, null, 0);
			p.routine = routine;
			if (Engine.Step(p))
			{
				Engine.coroutines.Add(p);
			}
		}
	}

	public class Transform : Component {
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// Only root poses are read, so a child keeps its values as they are set.
		public Vector3 localPosition { get { return position; } set { position = value; } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if ((object)_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if ((object)value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Vector3 right { get { return TransformDirection(Vector3.right); } }

		public Vector3 up { get { return TransformDirection(Vector3.up); } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler(eulers);
		}
	}

	// The player loop: the scene's objects in the order they were made, timed calls and the frame.
	internal static class Engine {
		internal class Pending {
			public MonoBehaviour owner;
			public string method;
			public double due;
			public IEnumerator routine;
			public int frame;

			public Pending(MonoBehaviour owner, string method, double due)
			{
				this.owner = owner;
				this.method = method;
				this.due = due;
				frame = frameCount;
			}
		}

		public const double FrameTime = 0.02;
		public static List<GameObject> objects = new List<GameObject>();
		public static List<Pending> invokes = new List<Pending>();
		public static List<Pending> coroutines = new List<Pending>();
		public static double time;
		public static float timeScale = 1f;
		public static float deltaTime;
		public static int frameCount;
		public static string levelName = string.Empty;
		public static Action<string> sceneBuilder;
		static bool inFrame, loading;
		static string pendingLoad;
		static double fixedTime;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				// The most derived method of that name, as Unity finds its messages.
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		// An exception in a script is logged and the game goes on, as in Unity.
		public static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null)
			{
				return false;
			}
			try
			{
				m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				string where = inner.StackTrace == null ? string.Empty : inner.StackTrace.Split('\n')[0].Trim();
				Log(inner.GetType().Name + ": " + inner.Message + " " + where);
			}
			return true;
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject.active;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
					{
						list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		public static void Awake(GameObject go)
		{
			if (loading)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken && Live(b))
				{
					b.awoken = true;
					Call(b, "Awake", null);
				}
			}
		}

		public static void LoadLevel(string name)
		{
			if (inFrame)
			{
				pendingLoad = name;
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.Persists())
				{
					go.DestroyTree();
				}
			}
			levelName = name;
			int first = objects.Count;
			loading = true;
			sceneBuilder(name);
			loading = false;
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				Awake(go);
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && b.enabled && Live(b))
				{
					Call(b, message, null);
				}
			}
		}

		// Steps a coroutine once; false when it has ended.
		public static bool Step(Pending p)
		{
			p.frame = frameCount;
			if (!p.routine.MoveNext())
			{
				return false;
			}
			p.due = time;
			return true;
		}

		public static void Frame()
		{
			inFrame = true;
			frameCount++;
			time += FrameTime * timeScale;
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && b.awoken && b.enabled && Live(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			fixedTime += FrameTime * timeScale;
			while (fixedTime >= FrameTime - 1e-9)
			{
				fixedTime -= FrameTime;
				deltaTime = (float)FrameTime;
				Each("FixedUpdate");
				foreach (Object r in Object.FindObjectsOfType(typeof(Rigidbody)))
				{
					((Rigidbody)r).Step(deltaTime);
				}
			}
			deltaTime = (float)(FrameTime * timeScale);
			Each("Update");
			Each("LateUpdate");
			List<Pending> due = invokes.FindAll(p => p.due <= time + 1e-9);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Pending p in due)
			{
				if (invokes.Remove(p) && Live(p.owner))
				{
					Call(p.owner, p.method, null);
				}
			}
			foreach (Pending p in coroutines.ToArray())
			{
				if (!Live(p.owner) || (p.frame < frameCount && p.due <= time + 1e-9 && !Step(p)))
				{
					coroutines.Remove(p);
				}
			}
			inFrame = false;
			Input.EndFrame();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadLevel(name);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.DestroyTree();
			}
			invokes.Clear();
			coroutines.Clear();
			time = 0;
			fixedTime = 0;
			timeScale = 1f;
			levelName = string.Empty;
			pendingLoad = null;
		}
	}
}
