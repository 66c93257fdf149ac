// Stand-in for the Unity engine: objects, components, behaviours and coroutines, with the
// messages the engine sends by name. Just enough for the scripts in src/ to run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Removes a GameObject with its children at once, ending their coroutines.
		/// </summary>
		public static void Destroy(Object obj)
		{
			(obj as GameObject)?.Remove();
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}

		// Scenes are not loaded, so every object already lives on.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		/// <summary>
		/// Runs the routine at once up to its first yield; the host resumes it each frame.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			coroutine.Step();
			Host.coroutines.Add(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine != null)
			{
				coroutine.done = true;
			}
		}

		internal void Send(string message, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal void Enable()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			Send("OnEnable");
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		double resumeTime;

		internal bool Ready => !done && Time.now >= resumeTime - 1e-6;

		internal void Step()
		{
			done = done || !routine.MoveNext();
			resumeTime = Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool destroyed;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy)
			{
				(component as MonoBehaviour)?.Enable();
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.Find(c => c is T) as T;
		}

		/// <summary>
		/// Becoming active in the hierarchy wakes and enables the behaviours below; becoming
		/// inactive ends their coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy)
			{
				Activate();
			}
			Host.StopInactive();
		}

		void Activate()
		{
			foreach (Component component in components.ToArray())
			{
				if (activeInHierarchy)
				{
					(component as MonoBehaviour)?.Enable();
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					child.gameObject.Activate();
				}
			}
		}

		internal void Remove()
		{
			destroyed = true;
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Remove();
			}
			transform.parent?.children.Remove(transform);
			Host.objects.Remove(this);
			Host.StopInactive();
		}
	}

	/// <summary>
	/// Position is the parent's position plus localPosition; parent scale and rotation are not applied.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Setting the parent keeps the position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 keep = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = keep;
			}
		}

		public Transform Find(string name)
		{
			return children.Find(c => c.gameObject.name == name);
		}

		public void Rotate(Vector3 eulers)
		{
			rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
