// Part of the engine stand-in: Unity's serialization rules. Which fields are serialized, the blank
// values Unity never leaves null, prefab placeholders, and JSON asset data read into fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Serialization
	{
		const int MaxPlaceholderDepth = 3;
		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (serializedFields.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.Name.StartsWith("<"))
						continue;
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			serializedFields[type] = fields;
			return fields;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainSerializable(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsSerializable && !t.IsArray && !t.IsGenericType && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static Component AddPrefabComponent(GameObject prefab, Type type, bool addRequired = true)
		{
			if (type == typeof(Transform))
				return prefab.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = prefab;
			prefab.components.Add(c);
			if (!addRequired)
				return c;
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { required.m_Type0, required.m_Type1 })
				{
					if (t != null && prefab.GetComponent(t) == null)
						FillBlanks(AddPrefabComponent(prefab, t), true);
				}
			}
			return c;
		}

		// Gives null serialized fields Unity's blank values. With buildObjects (a prefab or an asset
		// from Resources) a field that refers to a component or GameObject gets a real child object,
		// and one that refers to art or data gets a blank asset.
		internal static void FillBlanks(object target, bool buildObjects)
		{
			FillBlanks(target, buildObjects, 0, target as Component);
		}

		// The host is the component whose object gets the children built for fields of the plain
		// classes it holds.
		static void FillBlanks(object target, bool buildObjects, int depth, Component host)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object value = f.GetValue(target);
				Type t = f.FieldType;
				if (value == null || (value is Object && !(Object)value && buildObjects))
				{
					value = Blank(target, host, f.Name, t, buildObjects, depth);
					if (value != null)
						f.SetValue(target, value);
				}
				else if (IsPlainSerializable(t) && !t.IsValueType && depth < MaxPlaceholderDepth)
					FillBlanks(value, buildObjects, depth + 1, host);
				else if (value is IList && depth < MaxPlaceholderDepth)
				{
					foreach (object item in (IList)value)
					{
						if (item != null && IsPlainSerializable(item.GetType()))
							FillBlanks(item, buildObjects, depth + 1, host);
					}
				}
			}
		}

		static object Blank(object owner, Component host, string fieldName, Type t, bool buildObjects, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType)
				return Activator.CreateInstance(t);
			if (t == typeof(AnimationCurve))
				return new AnimationCurve();
			if (IsPlainSerializable(t) && !t.IsValueType)
			{
				if (depth >= MaxPlaceholderDepth || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
					return null;
				object plain = Activator.CreateInstance(t, true);
				FillBlanks(plain, buildObjects, depth + 1, host);
				return plain;
			}
			if (!buildObjects || t.IsAbstract || depth >= MaxPlaceholderDepth || !typeof(Object).IsAssignableFrom(t))
				return null;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				// A field of the component's own kind points at the component itself.
				if (t.IsInstanceOfType(owner))
					return owner;
				// A field of a script class that the host's object has points at that component.
				Component sibling = host != null && typeof(MonoBehaviour).IsAssignableFrom(t) ? host.GetComponent(t) : null;
				if (sibling)
					return sibling;
				object made = Child(host, fieldName, t);
				Component c = made as Component;
				if (c == null)
					return made;
				FillBlanks(c, buildObjects, depth + 1, c);
				if (c.gameObject.inScene)
					c.gameObject.components.ForEach(Lifecycle.ComponentAdded);
				return c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(t))
			{
				ScriptableObject data = ScriptableObject.Blank(t);
				FillBlanks(data, buildObjects, depth + 1, null);
				ScriptableObject.Wake(data);
				return data;
			}
			Object art = (Object)Activator.CreateInstance(t, true);
			art.name = fieldName;
			return art;
		}

		static bool IsObjectList(Type t)
		{
			Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			return element != null && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element));
		}

		// As a Unity asset file names its script, "m_Script" in the data names the class of the asset
		// (of the prefab's component, of a child object's) when the caller asks for a base class.
		internal static Type ScriptClass(Type type, JsonElement? data)
		{
			JsonElement script;
			if (!data.HasValue || data.Value.ValueKind != JsonValueKind.Object || !data.Value.TryGetProperty("m_Script", out script))
				return type;
			return ClassNamed(script.GetString(), type) ?? type;
		}

		static readonly Dictionary<string, Type> namedClasses = new Dictionary<string, Type>();

		// The class that asset data names (by its full or its plain name) and that is, or derives
		// from, baseType; null when there is none. Each name is looked up once.
		internal static Type ClassNamed(string name, Type baseType)
		{
			string key = baseType.FullName + ":" + name;
			Type found;
			if (!namedClasses.TryGetValue(key, out found))
			{
				Type[] candidates = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.Where(t => baseType.IsAssignableFrom(t)).ToArray();
				found = candidates.FirstOrDefault(t => t.FullName == name) ?? candidates.FirstOrDefault(t => t.Name == name);
				namedClasses[key] = found;
			}
			return found;
		}

		// A child object of the owner holding a component of the field's type (or the GameObject itself).
		static object Child(Component ownerComponent, string fieldName, Type t)
		{
			GameObject child = new GameObject(fieldName, ownerComponent != null && ownerComponent.gameObject.inScene);
			if (ownerComponent != null)
				child.transform.SetParent(ownerComponent.transform, false);
			if (t == typeof(GameObject))
				return child;
			return AddPrefabComponent(child, t);
		}

		// The host is the component whose object gets the children written in the data of the plain
		// classes it holds.
		internal static void FromJson(object target, JsonElement data, Component host = null)
		{
			if (data.ValueKind != JsonValueKind.Object)
				return;
			host = target as Component ?? host;
			FieldInfo[] fields = Fields(target.GetType());
			foreach (JsonProperty p in data.EnumerateObject())
			{
				FieldInfo f = Array.Find(fields, x => x.Name == p.Name);
				if (f != null && p.Value.ValueKind == JsonValueKind.Object && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				{
					// A prefab's child object, written out in place: its component's fields.
					object child = f.GetValue(target) as Object ? f.GetValue(target) : Child(host, f.Name, ScriptClass(f.FieldType, p.Value));
					f.SetValue(target, child);
					FromJson(child, p.Value);
					if (child is Component)
						((Component)child).gameObject.components.ForEach(c => FillBlanks(c, true));
				}
				else if (f != null && p.Value.ValueKind == JsonValueKind.Array && IsObjectList(f.FieldType))
				{
					// The prefab's child objects, one an element, written out in place.
					Type elementType = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
					IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
					foreach (JsonElement item in p.Value.EnumerateArray())
					{
						object child = item.ValueKind == JsonValueKind.String ? Convert(item, elementType, null, host) : Child(host, f.Name + items.Count, elementType);
						if (item.ValueKind == JsonValueKind.Object)
						{
							FromJson(child, item);
							if (child is Component)
								((Component)child).gameObject.components.ForEach(c => FillBlanks(c, true));
						}
						items.Add(child);
					}
					if (f.FieldType.IsArray)
					{
						Array array = Array.CreateInstance(elementType, items.Count);
						items.CopyTo(array, 0);
						f.SetValue(target, array);
					}
					else
						f.SetValue(target, items);
				}
				else if (f != null)
					f.SetValue(target, Convert(p.Value, f.FieldType, f.GetValue(target), host));
				else if (target is Component || target is GameObject)
				{
					// Another component on the same object, by its class name.
					GameObject owner = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
					Component other = owner.components.Find(c => c.GetType().Name == p.Name);
					Type type = other != null ? null : ClassNamed(p.Name, typeof(Component));
					if (type != null)
						other = AddPrefabComponent(owner, type);
					if (other != null)
					{
						FromJson(other, p.Value);
						FillBlanks(other, true);
					}
					else if (p.Value.ValueKind == JsonValueKind.Object)
					{
						// A child object of the prefab, by its name, with its components.
						GameObject child = new GameObject(p.Name, owner.inScene);
						child.transform.SetParent(owner.transform, false);
						FromJson(child, p.Value);
					}
				}
			}
		}

		static object Convert(JsonElement e, Type t, object existing, Component host)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool))
				return e.GetBoolean();
			if (t.IsEnum)
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive)
				return System.Convert.ChangeType(e.GetDouble(), t);
			if (typeof(Object).IsAssignableFrom(t))
				return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), t) : null;
			if (t == typeof(Rect))
				return new Rect(Number(e, "x"), Number(e, "y"), Number(e, "width"), Number(e, "height"));
			if (t == typeof(AnimationCurve))
			{
				JsonElement keys = e.ValueKind == JsonValueKind.Array ? e : e.GetProperty("keys");
				List<Keyframe> frames = new List<Keyframe>();
				foreach (JsonElement k in keys.EnumerateArray())
					frames.Add(new Keyframe(Number(k, "time"), Number(k, "value"), Number(k, "inTangent"), Number(k, "outTangent")));
				return new AnimationCurve(frames.ToArray());
			}
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
				foreach (JsonElement item in e.EnumerateArray())
					items.Add(Convert(item, elementType, null, host));
				if (!t.IsArray)
					return items;
				Array array = Array.CreateInstance(elementType, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			if (e.ValueKind == JsonValueKind.String)
			{
				MethodInfo fromString = t.GetMethod("op_Implicit", new[] { typeof(string) });
				return fromString == null ? existing : fromString.Invoke(null, new object[] { e.GetString() });
			}
			object value = existing ?? Activator.CreateInstance(t, true);
			FromJson(value, e, host);
			return value;
		}

		static float Number(JsonElement e, string name)
		{
			JsonElement n;
			return e.TryGetProperty(name, out n) ? n.GetSingle() : 0f;
		}
	}
}
