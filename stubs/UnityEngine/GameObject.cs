// Stand-in for Unity's UnityEngine.GameObject: components, active state, layers and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		// False for prefabs and other assets: they get no lifecycle calls until instantiated.
		internal bool inScene = true;
		internal bool active = true;
		Transform ownTransform;

		/// <summary>
		/// Any int is kept here, whereas Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			if (inScene)
				EngineHost.Register(this);
		}

		public Transform transform { get { return ownTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = ownTransform.parent;
				return active && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy)
				Lifecycle.HierarchyActivationChanged(this, !wasActive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			c.name = name;
			Serialization.FillBlanks(c, false);
			components.Add(c);
			foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent required = (RequireComponent)attribute;
				foreach (Type t in new[] { required.m_Type0, required.m_Type1 })
				{
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
				}
			}
			Lifecycle.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			CollectInChildren(this, includeInactive, result);
			return result.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			result.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform)
				CollectInChildren(child.gameObject, includeInactive, result);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
					received |= Lifecycle.Invoke(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// Matches whole names only, whereas Unity also takes a slash-separated path and walks the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}
}
