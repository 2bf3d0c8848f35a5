// Stand-in for the Unity engine's serializer (UnityEngine assembly): which fields of a script Unity keeps, the
// copy that Instantiate makes of them, and how a freshly built scene object's fields are left (Player.Fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// Unity's serializer goes by [Serializable] and [NonSerialized], which .NET marks obsolete for its own formatters.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Serialization).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Serialized fields as Unity picks them: public or [SerializeField], not static, readonly or
		/// [NonSerialized], of a type Unity can store; declared in the type or its script base classes. The engine's
		/// own component types keep all their fields apart from the object plumbing.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (cache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (t.Assembly == engine) { if (!f.IsInitOnly) list.Add(f); continue; }
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (Storable(f.FieldType)) list.Add(f);
				}
			fields = list.ToArray();
			cache[type] = fields;
			return fields;
		}

		static bool Storable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}

		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == engine) return t.IsValueType;
			return UserSerializable(t);
		}

		static bool UserSerializable(Type t)
		{
			return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System");
		}

		/// <summary>Copies the serialized fields of <paramref name="from"/> into <paramref name="to"/>; references to
		/// objects inside the copied tree are pointed at their copies.</summary>
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Clone(f.GetValue(from), map, 0));
		}

		static object Clone(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			Object o = value as Object;
			if (o != null) { Object copy; return map.TryGetValue(o, out copy) ? copy : o; }
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Clone(array.GetValue(i), map, depth), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Clone(item, map, depth));
				return copy;
			}
			Type t = value.GetType();
			if (!UserSerializable(t) || depth >= 7) return t.IsValueType ? value : null;
			object result = t.IsValueType ? value : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t))
				f.SetValue(result, Clone(f.GetValue(value), map, depth + 1));
			return result;
		}

		/// <summary>Leaves a built component's serialized fields as Unity's deserializer would: strings empty,
		/// arrays and lists empty, serializable classes created, and each Component or GameObject field pointing at a
		/// blank child object named after the field that holds that component.</summary>
		internal static void Fill(Component component)
		{
			FillValues(component, component, 0);
		}

		static void FillValues(object target, Component owner, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.DeclaringType.Assembly == engine) continue;
				object value = f.GetValue(target);
				Type t = f.FieldType;
				if (value != null && !(value is Object)) { if (UserSerializable(t) && !t.IsValueType && depth < 7) FillValues(value, owner, depth + 1); continue; }
				if (value is Object && (Object)value) continue;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (UserSerializable(t) && !t.IsValueType)
				{
					if (depth >= 7) continue;
					object created = Activator.CreateInstance(t, true);
					FillValues(created, owner, depth + 1);
					f.SetValue(target, created);
				}
				else if (depth == 0 && owner != null && (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.SetParentRaw(owner.transform);
					if (t == typeof(GameObject)) f.SetValue(target, child);
					else if (t == typeof(Transform)) f.SetValue(target, child.transform);
					else
					{
						Component c = child.AddComponent(t);
						FillValues(c, null, 1);
						f.SetValue(target, c);
					}
				}
			}
		}
	}
}
