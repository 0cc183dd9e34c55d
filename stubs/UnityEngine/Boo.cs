// Stand-in for Unity (Boo.Lang, Boo.Lang.Runtime and UnityScript.Lang, the runtime of scripts converted from
// UnityScript), written for this project with only what the game's scripts call.
using System;
using System.Collections;

namespace Boo.Lang
{
	public class Hash : System.Collections.Hashtable { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static float UnboxSingle(object value) { return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture); }
		// Equality as UnityScript's ==: numbers by value, everything else by Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return Equals(lhs, rhs) || (lhs is UnityEngine.Object && !(UnityEngine.Object)lhs) || (rhs is UnityEngine.Object && !(UnityEngine.Object)rhs);
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}
	}
}

namespace UnityScript.Lang
{
	// UnityScript's growable untyped array.
	public class Array : IEnumerable
	{
		readonly ArrayList items = new ArrayList();
		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public int Count { get { return items.Count; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj is IEnumerable) return ((IEnumerable)obj).GetEnumerator();
			throw new ArgumentException("not enumerable: " + obj);
		}
	}
}
