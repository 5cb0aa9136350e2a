// Part of the engine stand-in: Object.Instantiate. Clones a hierarchy with its components and their
// serialized field values; references into the original hierarchy point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Transform TransformOf(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null)
				return go.transform;
			Component c = o as Component;
			return c == null ? null : c.transform;
		}

		internal static Object Clone(Object original, Transform parent, bool worldSpace)
		{
			GameObject originalGameObject = original as GameObject;
			Component originalComponent = original as Component;
			if (originalGameObject == null && originalComponent == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = originalGameObject ?? originalComponent.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = new GameObject(source.name + "(Clone)", true);
			root.active = false;
			Build(source, root, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			if (parent != null)
				root.transform.SetParent(parent, worldSpace);
			if (source.activeSelf)
				root.SetActive(true);
			return originalGameObject != null ? root : map[originalComponent];
		}

		static void Build(GameObject source, GameObject clone, Dictionary<Object, Object> map)
		{
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.layer = source.layer;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Transform child in source.transform)
			{
				GameObject childClone = new GameObject(child.name, true);
				childClone.active = child.gameObject.activeSelf;
				childClone.transform.SetParent(clone.transform, false);
				Build(child.gameObject, childClone, map);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = Serialization.AddPrefabComponent(clone, c.GetType(), false);
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)copy).isEnabled = b.isEnabled;
				map[c] = copy;
				Lifecycle.ComponentAdded(copy);
			}
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialization.Fields(source.GetType()))
				f.SetValue(target, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			// The clone gets the same curve object as the original, unlike Unity's Instantiate,
			// which gives it its own copy, so a curve changed through one object changes on the
			// other too.
			if (value is AnimationCurve)
				return value;
			object plain = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, plain, map);
			return plain;
		}
	}
}
