//Stand-in for the Unity engine: not Unity and not a renderer, only what lets the game's scripts run
//outside it. It keeps the scene's objects and components and runs the frame loop that a host calls
//(Engine.step): Awake, Start, Update, coroutines, trigger contacts of box colliders and Time.
//What a device would show is printed as one line that starts with the stand-in's name in brackets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		//Removes the object and its children at once; their coroutines and tweens end with them
		public static void Destroy(Object obj)
		{
			((GameObject)obj).destroy();
		}

		//Clones the hierarchy with its components; fields that point inside the original point to the clone
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = original.copy(map, null);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					copyFields(pair.Key, pair.Value, map);
				}
			}
			// The rotation argument is ignored in this stub, unlike Unity, which applies it to the
			// clone.
			copy.transform.position = position;
			copy.awake();
			return copy;
		}

		static void copyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			// This stub copies every declared field of the behaviour's classes, private and
			// non-serialized ones too, while Unity copies only serialized fields and leaves the
			// rest at their defaults.
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(from);
					if (value is Object inner && map.ContainsKey(inner))
					{
						value = map[inner];
					}
					field.SetValue(to, value);
				}
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		//Deactivating stops the coroutines below it; the first activation wakes its behaviours
		public void SetActive(bool value)
		{
			active = value;
			// This stub calls only Awake here; Unity also sends OnEnable to the behaviours when
			// they become active.
			if (value)
			{
				awake();
			}
			else
			{
				Engine.routines.RemoveAll(routine => routine.owner.transform.isInside(transform));
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			if (component is Transform replacement)
			{
				//A RectTransform takes the place of the plain Transform
				if (transform != null)
				{
					components.Remove(transform);
					replacement.parent = transform.parent;
					transform.parent = null;
				}
				transform = replacement;
			}
			components.Add(component);
			awake();
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
			{
				if (component is T item)
				{
					found.Add(item);
				}
			}
			return found.ToArray();
		}

		//Active objects with the tag
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never used gives an empty array in this stub, unlike Unity, which
			// throws for a tag that is not defined.
			return Engine.objects.FindAll(obj => obj.tag == tag && obj.activeInHierarchy).ToArray();
		}

		internal void awake()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Engine.call(behaviour, "Awake");
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.awake();
			}
		}

		internal void destroy()
		{
			// Destruction takes effect at once in this stub; Unity destroys the object at the end
			// of the current frame.
			destroyed = true;
			transform.parent = null;
			Engine.objects.Remove(this);
			Engine.routines.RemoveAll(routine => routine.owner.gameObject == this);
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.destroy();
			}
		}

		internal GameObject copy(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.active = false;
			copy.tag = tag;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					Component clone = (Component)Activator.CreateInstance(component.GetType());
					clone.gameObject = copy;
					copy.components.Add(clone);
					map[component] = clone;
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.copy(map, copy.transform);
			}
			copy.active = active;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}
	}

	//Position is the parent's position plus the local one; there is no rotation
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// The parents' scale is ignored here, while Unity scales a child's offset by its
			// parents' localScale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		internal bool isInside(Transform other)
		{
			return this == other || (parent != null && parent.isInside(other));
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

		//Runs to its first yield now; refused, as in Unity, while the object is inactive
		public void StartCoroutine(IEnumerator routine)
		{
			// Returns nothing in this stub; Unity returns a Coroutine handle.
			Engine.start(this, routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			Engine.start(this, (IEnumerator)Engine.call(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.routines.RemoveAll(routine => routine.owner == this && routine.name == methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.routines.RemoveAll(routine => routine.owner == this);
		}
	}

	//A box around the object's position; enter is told to the behaviours of both objects
	public class Collider : Behaviour
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal bool touches(Collider other)
		{
			Vector3 distance = transform.position - other.transform.position;
			return Math.Abs(distance.x) < (size.x + other.size.x) / 2f &&
				Math.Abs(distance.y) < (size.y + other.size.y) / 2f &&
				Math.Abs(distance.z) < (size.z + other.size.z) / 2f;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	//The frame loop that the host runs, 60 frames a second
	public static class Engine
	{
		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal string name;
			internal int frame;
			internal double wakeAt;
		}

		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static int frame;
		private static double now;

		//Drops the scene and the engine's state, as a new launch
		public static void reset()
		{
			foreach (GameObject obj in objects)
			{
				obj.destroyed = true;
			}
			objects.Clear();
			routines.Clear();
			contacts.Clear();
			frame = 0;
			now = 0;
			quit = false;
			Input.touches.Clear();
			Input.keysHeld.Clear();
			PlayerPrefs.values = null;
			Social.Active = null;
		}

		public static void run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 60f) && !quit; i++)
			{
				step();
			}
		}

		//Start, Update, coroutines, then contacts; the host's input lasts one frame
		public static void step()
		{
			frame++;
			now += 1.0 / 60.0;
			// Every frame lasts exactly 1/60 s in this stub, while Unity measures deltaTime from
			// the real frame time.
			Time.deltaTime = 1f / 60f;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject obj in objects.ToArray())
			{
				behaviours.AddRange(obj.GetComponents<MonoBehaviour>());
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && runs(behaviour))
				{
					behaviour.started = true;
					call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started && runs(behaviour))
				{
					call(behaviour, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (routines.Contains(routine) && routine.frame < frame && now >= routine.wakeAt - 1e-6)
				{
					advance(routine);
				}
			}
			touch();
			Input.touches.Clear();
			Input.keysHeld.Clear();
		}

		static bool runs(MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		internal static void start(MonoBehaviour owner, IEnumerator steps, string name)
		{
			if (owner.gameObject.activeInHierarchy)
			{
				Routine routine = new Routine { owner = owner, steps = steps, name = name };
				routines.Add(routine);
				advance(routine);
			}
		}

		static void advance(Routine routine)
		{
			if (!rethrow(() => routine.steps.MoveNext()))
			{
				routines.Remove(routine);
				return;
			}
			routine.frame = frame;
			routine.wakeAt = routine.steps.Current is WaitForSeconds wait ? now + wait.seconds : now;
		}

		//Colliders whose boxes begin to overlap; disabled colliders and inactive objects have none
		static void touch()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject obj in objects)
			{
				foreach (Collider collider in obj.GetComponents<Collider>())
				{
					if (collider.enabled && obj.activeInHierarchy)
					{
						colliders.Add(collider);
					}
				}
			}
			HashSet<(Collider, Collider)> current = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					// Any two overlapping enabled colliders count as a trigger contact in this
					// stub; Unity sends OnTriggerEnter only when one collider is a trigger and at
					// least one of the objects has a Rigidbody.
					if (colliders[i].touches(colliders[j]) && current.Add((colliders[i], colliders[j])) &&
						!contacts.Contains((colliders[i], colliders[j])))
					{
						entered.Add((colliders[i], colliders[j]));
					}
				}
			}
			contacts = current;
			foreach ((Collider first, Collider second) in entered)
			{
				tell(first, second);
				tell(second, first);
			}
		}

		static void tell(Collider target, Collider other)
		{
			if (target.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
			{
				foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
				{
					call(behaviour, "OnTriggerEnter", other);
				}
			}
		}

		//Calls a message such as Awake or Update when the behaviour has it
		internal static object call(MonoBehaviour target, string name, params object[] args)
		{
			if (!methods.TryGetValue((target.GetType(), name), out MethodInfo method))
			{
				method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(target.GetType(), name)] = method;
			}
			return method == null ? null : rethrow(() => method.Invoke(target, args));
		}

		static T rethrow<T>(Func<T> action)
		{
			try
			{
				return action();
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
