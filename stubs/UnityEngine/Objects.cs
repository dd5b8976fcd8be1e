// Stand-in for the Unity engine's object model: objects, game objects, the transform hierarchy and
// the built-in components that the game's scripts use. There is no renderer: a sprite is a blank
// unit square scaled by its object, and the host reads what is on screen from the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null)
			{
				return (object)b == null || b.destroyed;
			}
			if ((object)b == null)
			{
				return a.destroyed;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// The scripts destroy and keep whole game objects only.
		public static void Destroy(Object obj)
		{
			Player.Remove((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).kept = true;
		}

		public static Object Instantiate(Object original)
		{
			return Player.Instantiate((GameObject)original, ((GameObject)original).transform.position);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Player.Instantiate((GameObject)original, position);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		// An asset (a prefab) is never in the scene; a kept object outlives scene loads.
		internal readonly bool asset;
		internal bool kept;
		bool _Active = true;

		public GameObject(string name)
		{
			this.name = name;
			asset = Player.makingAsset;
			transform = new Transform();
			transform.gameObject = this;
			if (!asset)
			{
				Player.roots.Add(this);
			}
		}

		public bool activeSelf
		{
			get { return _Active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return _Active && !destroyed && (parent == null ? !asset : parent.gameObject.activeInHierarchy);
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		// Activating an object runs Awake on what in it has not woken yet.
		public void SetActive(bool value)
		{
			_Active = value;
			if (value)
			{
				Player.Wake(this);
			}
		}

		// Awake runs at once on an active object in the scene.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				Player.Awaken(b);
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return null;
		}

		// By name, among the objects that are active with all their parents.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Player.Objects)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		// Calls the named method, of any access, on each MonoBehaviour of the object.
		public void SendMessage(string methodName, object value)
		{
			Player.Send(gameObject, methodName, value, true);
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	// Position is local to the parent, and a child's position follows its parent's.
	public sealed class Transform : Component
	{
		Transform _Parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return _Parent == null ? localPosition : _Parent.position + localPosition; }
			set { localPosition = _Parent == null ? value : value - _Parent.position; }
		}

		// Keeps the world position, as in Unity.
		public Transform parent
		{
			get { return _Parent; }
			set
			{
				Vector3 world = position;
				if (_Parent == null)
				{
					Player.roots.Remove(gameObject);
				}
				else
				{
					_Parent.children.Remove(this);
				}
				_Parent = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				else if (!gameObject.asset)
				{
					Player.roots.Add(gameObject);
				}
				position = world;
			}
		}

		// A direct child by name, active or not.
		public Transform Find(string name)
		{
			foreach (Transform child in children)
			{
				if (child.gameObject.name == name)
				{
					return child;
				}
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Runs the routine to its first yield at once; the player goes on with it each frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Player.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Player.StopCoroutines(this);
		}

		// A copy is a new instance with the public fields of the original, as Unity serializes them.
		internal override Component Copy()
		{
			Component copy = (Component)Activator.CreateInstance(GetType());
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.DeclaringType != typeof(Object))
				{
					f.SetValue(copy, f.GetValue(this));
				}
			}
			return copy;
		}
	}

	public sealed class Coroutine
	{
	}

	public class Renderer : Component
	{
		// A blank unit sprite: its object's position and scale.
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.localScale); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1);
	}

	// Hit by a press inside its size times its object's scale, centred on the object.
	public class BoxCollider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class Camera : Behaviour
	{
		// The camera on the active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		// The pointer is kept in world units, so this is the same point.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	// There is no sound device: playing writes one line naming the clip.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play()
		{
			Console.WriteLine("sound: " + (clip != null ? clip.name : "none"));
		}

		public void Stop()
		{
		}
	}

	public class GUIText : Behaviour
	{
	}
}
