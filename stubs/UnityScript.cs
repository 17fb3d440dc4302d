// Stand-in for the UnityScript runtime library: its dynamic Array and its parseInt.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public Array()
		{
		}

		public Array(IEnumerable items)
		{
			foreach (object item in items)
				Add(item);
		}

		public int length { get { return Count; } }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value);
		}
	}
}
