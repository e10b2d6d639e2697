// Stands in for Prime31's Utils: logObject writes an object, or each item of a list, to the log.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null)
				return "null";

			IEnumerable list = obj as IEnumerable;
			if (list != null && !(obj is string))
			{
				List<string> items = new List<string>();
				foreach (object item in list)
					items.Add(Describe(item));
				return "[" + string.Join(", ", items) + "]";
			}

			return obj.ToString();
		}
	}
}
