// Stand-in for the runtime libraries of the engine's script compilers (Boo.Lang, UnityScript.Lang,
// UnityRuntimeServices, UnityBuiltins): the dynamic helpers the compiled scripts call, doing their
// work with plain reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Boo.Lang
{
	/// <summary>
	/// Carries out the compiled scripts' calls by name with plain reflection. Invoke tries the
	/// same-named methods in the order reflection lists them and calls the first one whose
	/// parameters Bind can fill from the arguments, converting each argument through Fits and
	/// implicit operators. When the target is a MonoBehaviour, a returned enumerator is started as
	/// a coroutine. GetEnumerator and Update pair with Array's Enumerator so that a loop over an
	/// Array can write its variable back.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ExtensionAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) => lhs + rhs;

		public static object GetProperty(object target, string name)
		{
			var t = target.GetType();
			var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null) return p.GetValue(target);
			return t.GetField(name, BindingFlags.Public | BindingFlags.Instance).GetValue(target);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			var op = value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType);
			if (op != null) return op.Invoke(null, new[] { value });
			return Convert.ChangeType(value, toType);
		}

		static bool IsNumber(object o) => o is Enum || o is IConvertible && !(o is string) && !(o is bool) && !(o is char);

		/// <summary>Equality the way the script language sees it: numbers and enums by value, engine objects by life.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
			if (lhs == null || rhs == null) return lhs == null && rhs == null;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static bool ToBool(object value) => value switch
		{
			null => false,
			bool b => b,
			UnityEngine.Object o => o,
			string s => s.Length > 0,
			_ => IsNumber(value) ? Convert.ToDouble(value) != 0 : true
		};

		public static bool UnboxBoolean(object value) => (bool)value;

		public static int NormalizeArrayIndex(System.Array array, int index) => index < 0 ? index + array.Length : index;

		/// <summary>Indexes a value by its indexer (an empty name) or by a named indexed property.</summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			if (name == string.Empty && target is IList list) return list[Convert.ToInt32(args[0])];
			return target.GetType().GetProperty(name == string.Empty ? "Item" : name).GetValue(target, args);
		}
	}
}

namespace UnityScript.Lang
{
	/// <summary>The script language's growable array of objects.</summary>
	public class Array : IList
	{
		readonly List<object> items = new List<object>();

		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }

		public static implicit operator Array(System.Array values) => new Array(values.Cast<object>().ToArray());

		public int length => items.Count;
		public int Count => items.Count;

		/// <summary>Writing past the end grows the array.</summary>
		public object this[int index]
		{
			get => items[index];
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public int Add(object value) { items.Add(value); return items.Count - 1; }
		public int Push(object value) { items.Add(value); return items.Count; }
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => new Enumerator(this);

		bool IList.IsFixedSize => false;
		bool IList.IsReadOnly => false;
		bool ICollection.IsSynchronized => false;
		object ICollection.SyncRoot => this;
		bool IList.Contains(object value) => items.Contains(value);
		int IList.IndexOf(object value) => items.IndexOf(value);
		void IList.Insert(int index, object value) => items.Insert(index, value);
		void IList.Remove(object value) => items.Remove(value);
		void IList.RemoveAt(int index) => items.RemoveAt(index);
		void ICollection.CopyTo(System.Array array, int index) => ((ICollection)items).CopyTo(array, index);

		/// <summary>An enumerator through which a loop can write the current element back.</summary>
		internal class Enumerator : IEnumerator
		{
			readonly Array owner;
			int index = -1;
			public Enumerator(Array owner) { this.owner = owner; }
			public object Current => owner.items[index];
			public bool MoveNext() => ++index < owner.items.Count;
			public void Reset() => index = -1;
			internal void Set(object value) => owner.items[index] = value;
		}
	}
}

/// <summary>The script language's runtime services for calls resolved by name.</summary>
public static class UnityRuntimeServices
{
	/// <summary>Calls a method by name on an object, or a static one on a type; a coroutine result is started on a script target.</summary>
	public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
	{
		var type = target as Type ?? target.GetType();
		var flags = BindingFlags.Public | BindingFlags.NonPublic | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
		foreach (var m in type.GetMethods(flags).Where(m => m.Name == name))
		{
			var call = Bind(m.GetParameters(), args);
			if (call == null) continue;
			var result = m.Invoke(target is Type ? null : target, call);
			if (result is IEnumerator e && target is MonoBehaviour b) return b.StartCoroutine(e);
			return result;
		}
		throw new MissingMethodException(type.Name, name);
	}

	static object[] Bind(ParameterInfo[] ps, object[] args)
	{
		var call = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			var p = ps[i];
			if (p.IsDefined(typeof(ParamArrayAttribute)))
			{
				var rest = args.Skip(i).ToArray();
				var arr = System.Array.CreateInstance(p.ParameterType.GetElementType(), rest.Length);
				for (int k = 0; k < rest.Length; k++)
				{
					if (!Fits(rest[k], arr.GetType().GetElementType(), out var v)) return null;
					arr.SetValue(v, k);
				}
				call[i] = arr;
				return call;
			}
			if (i >= args.Length)
			{
				if (!p.HasDefaultValue) return null;
				call[i] = p.DefaultValue;
			}
			else if (!Fits(args[i], p.ParameterType, out call[i])) return null;
		}
		return ps.Length >= args.Length ? call : null;
	}

	static bool Fits(object arg, Type type, out object value)
	{
		value = arg;
		if (arg == null) return !type.IsValueType;
		if (type.IsInstanceOfType(arg)) return true;
		var op = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
		if (op == null) return false;
		value = op.Invoke(null, new[] { arg });
		return true;
	}

	public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

	/// <summary>Writes the loop variable back into the array being looped over.</summary>
	public static void Update(IEnumerator enumerator, object newValue)
	{
		if (enumerator is UnityScript.Lang.Array.Enumerator e) e.Set(newValue);
	}
}

public static class UnityBuiltins
{
	public static int parseInt(int value) => value;
	public static int parseInt(float value) => (int)value;
	public static int parseInt(string value) => int.Parse(value);
}
