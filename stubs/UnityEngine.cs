// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the
// transform tree and MonoBehaviour's coroutines and invokes, run by the loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) ? (object)a == b : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj)
		{
			if (Alive(obj) && !Engine.doomed.Contains(obj)) Engine.doomed.Add(obj);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			Component c = original as Component;
			GameObject src = c ? c.gameObject : original as GameObject;
			GameObject copy = Clone(src, parent);
			return (T)(c ? copy.components[src.components.IndexOf(c)] : (Object)copy);
		}

		// Serialized fields (public or [SerializeField], not [NonSerialized]) are copied, arrays
		// as copies; references are not remapped, as the scripts look their parts up in Awake.
		static GameObject Clone(GameObject src, Transform parent)
		{
			GameObject go = new GameObject(src.name) { active = false };
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.eulerAngles = src.transform.eulerAngles;
			foreach (Transform child in src.transform.children) Clone(child.gameObject, go.transform);
			foreach (Component comp in src.components.Where(x => !(x is Transform))) {
				Component copy = go.Add((Component)Activator.CreateInstance(comp.GetType(), true));
				for (Type t = comp.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
							f.SetValue(copy, f.GetValue(comp) is Array a ? a.Clone() : f.GetValue(comp));
			}
			go.active = src.active;
			Engine.Awaken(go);
			return go;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Live().SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = Add(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = Add((T)Activator.CreateInstance(typeof(T), true));
			Engine.Awaken(this);
			return c;
		}

		internal T Add<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>
		/// Only the parent's position is added here, unlike Unity, where a parent's rotation and
		/// scale also change a child's world position.
		/// </summary>
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform parent => parentTransform;

		public void SetParent(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		/// <summary>
		/// Only direct children are matched, by exact name, unlike Unity, which also takes a path
		/// such as "a/b".
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
		public Transform GetChild(int index) => children[index];
		public int childCount => children.Count;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null));
		}

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		float until;
		int frame;

		internal void Advance()
		{
			if (!routine.MoveNext()) {
				done = true;
				Engine.coroutines.Remove(this);
				return;
			}
			wait = routine.Current;
			frame = Engine.frame;
			until = Engine.time + (wait is WaitForSeconds w ? w.seconds : 0);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Engine.frame <= frame) return false;
			switch (wait) {
				case Coroutine other: return other.done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return Engine.time >= until;
			}
		}
	}
}
