// Stand-in for the Unity engine's message dispatch (UnityEngine assembly): a method is found by name on a script
// at any access level, the most-derived declaration first, as Unity finds lifecycle messages, SendMessage,
// Invoke and StartCoroutine(string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The method named <paramref name="name"/> taking <paramref name="argCount"/> (0 or 1) parameters;
		/// with one argument a parameterless method is accepted too.</summary>
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0) zero = m; else if (n == 1) one = m;
				}
				found = argCount == 1 ? (one ?? zero) : zero;
				if (found != null || one != null) break;
			}
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the named method on a script; false when it has none. Exceptions are logged.</summary>
		internal static bool Send(Component target, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(target.GetType(), name, withArg && arg != null ? 1 : 0);
			if (m == null && withArg && arg == null) m = Find(target.GetType(), name, 1);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				if (arg != null && !p.IsInstanceOfType(arg)) return false;
				args = new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			Call(target as MonoBehaviour, m, args);
			return true;
		}

		/// <summary>Calls a lifecycle message (Awake, OnEnable, Update, ...) if the script defines it. A Start that
		/// returns IEnumerator runs as a coroutine.</summary>
		internal static void Lifecycle(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m != null) Call(target, m, null);
		}

		internal static bool Defines(MonoBehaviour target, string name) { return Find(target.GetType(), name, 0) != null; }

		static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target != null) target.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}
	}
}
