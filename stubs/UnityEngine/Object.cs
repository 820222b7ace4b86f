// Stand-in of Unity's objects and components: a plain replacement of the engine parts the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object; compares equal to null once destroyed.
	/// </summary>
	public class Object
	{
		public string name { get; set; }

		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal Object CloneFields()
		{
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// Clones a game object with its children and its components' fields.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).Clone(null);
		}

		/// <summary>
		/// The first live component of type T on an object active in the scene.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach(Component component in Engine.components)
			{
				if(component is T found && component.gameObject.activeInHierarchy)
					return found;
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag { get; set; }

		public bool activeSelf { get; private set; }

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			activeSelf = true;
			transform = AddComponent<RectTransform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if(activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if(!wasActive && activeInHierarchy)
				Activate();
		}

		/// <summary>
		/// Awake on first activation, then OnEnable, for this object and its active children.
		/// </summary>
		private void Activate()
		{
			foreach(Component component in components.ToArray())
				Enable(component);
			for(int i = 0; i < transform.childCount; i++)
			{
				GameObject child = transform.GetChild(i).gameObject;
				if(child.activeSelf)
					child.Activate();
			}
		}

		private void Enable(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if(behaviour == null || !activeInHierarchy)
				return;
			if(!behaviour.awoken)
			{
				behaviour.awoken = true;
				Engine.Send(behaviour, "Awake");
			}
			if(behaviour.enabled && activeInHierarchy)
				Engine.Send(behaviour, "OnEnable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Enable(component);
			return component;
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach(Component component in components)
			{
				if(component is T found)
					return found;
			}
			return default(T);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject clone = new GameObject(name);
			clone.tag = tag;
			clone.activeSelf = false;
			RectTransform from = (RectTransform)transform, to = (RectTransform)clone.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.sizeDelta = from.sizeDelta;
			to.SetParent(parent, false);
			foreach(Component component in components)
			{
				if(!(component is Transform))
					clone.Attach((Component)component.CloneFields());
			}
			for(int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.Clone(to).activeSelf = transform.GetChild(i).gameObject.activeSelf;
			if(parent == null)
				clone.SetActive(activeSelf);
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// Script base: the engine calls its messages by name, and runs its coroutines and Invoke timers.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(new Engine.Routine { owner = this, body = routine });
		}

		public void StopAllCoroutines()
		{
			Engine.routines.RemoveAll(routine => routine.owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, frame = Time.frameCount + (int)Math.Round(time / Time.deltaTime) });
		}
	}
}
