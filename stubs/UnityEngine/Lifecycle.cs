// Part of the engine stand-in: calls the MonoBehaviour messages (Awake, OnEnable, OnDisable,
// OnDestroy, SendMessage targets) as Unity does, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, object arg)
		{
			var key = (type, name, arg == null ? null : arg.GetType());
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
					{
						// A method that takes the argument wins over one without parameters.
						if (found == null || ps.Length == 1)
							found = m;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static bool Invoke(Object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name, arg);
			if (m == null)
				return false;
			object result;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && target is MonoBehaviour)
				((MonoBehaviour)target).StartCoroutine(routine);
			return true;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.inScene)
				return;
			EngineHost.behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy)
				Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableCalled = true;
				Invoke(mb, "OnEnable", null);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Invoke(mb, "OnDisable", null);
			}
		}

		internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (nowActive)
					Activate(mb);
				else
				{
					Deactivate(mb);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
					HierarchyActivationChanged(child.gameObject, nowActive);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !b.gameObject.inScene || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Activate(mb);
			else
				Deactivate(mb);
		}

		internal static void Destroyed(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			Deactivate(mb);
			mb.StopAllCoroutines();
			if (mb.awoken)
				Invoke(mb, "OnDestroy", null);
		}
	}
}
