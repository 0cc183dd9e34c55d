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
