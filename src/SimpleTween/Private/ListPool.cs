/*
 * Keeps cleared lists per element type in a static stack for reuse; Use takes the most recently
 * returned list or creates one, and Dispose clears and returns it.
 */
using System.Collections.Generic;

namespace SimpleTween.Private
{
	public class ListPool<T>
	{
		static List<List<T>> _items = new List<List<T>>();

		public static List<T> Use()
		{
			List<T> result = null;
			var count = _items.Count;
			if (count > 0)
			{
				result = _items[count-1];
				_items.RemoveAt(count-1);
			}
			else
			{
				result = new List<T>();
			}
			return result;
		}

		public static void Dispose(List<T> item)
		{
			item.Clear();
			_items.Add(item);
		}
	}

	/// <summary>
	/// Lets callers return a list without naming T.
	/// </summary>
	public static class ListPool
	{
		public static void Dispose<T>(List<T> item)
		{
			ListPool<T>.Dispose(item);
		}
	}
}
