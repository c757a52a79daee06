// Stand-in of the ElreVia host IDE: utility collections and string builder. Plain in-memory behaviour, not the host itself.
using System.Collections.Generic;
using System.Text;

namespace PELTELOR.ElreVia.Utilities
{
	public class LList<T> : List<T>
	{
		public LList() { }
		public LList(int capacity) : base(capacity) { }
		public LList(IEnumerable<T> items) : base(items) { }
	}

	public class LDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		public LDictionary() { }
		public LDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
	}

	public class LStack<T> : Stack<T>
	{
		public LStack(IEnumerable<T> items) : base(items) { }
	}

	public class LHashSet<T> : HashSet<T>
	{
		public LHashSet() { }
		public LHashSet(IEqualityComparer<T> comparer) : base(comparer) { }
	}

	/// <summary>A set that keeps the order items were added in.</summary>
	public class Set<T>
	{
		readonly List<T> _items = new List<T>();
		public int Count => _items.Count;
		public void Add(T item)
		{
			if (!_items.Contains(item))
				_items.Add(item);
		}
		public T[] ToArray() => _items.ToArray();
	}

	public class LStringBuilder
	{
		readonly StringBuilder _sb;
		public LStringBuilder() { _sb = new StringBuilder(); }
		public LStringBuilder(string value) { _sb = new StringBuilder(value); }
		public LStringBuilder Append(string value) { _sb.Append(value); return this; }
		public LStringBuilder AppendFormat(string format, params object[] args) { _sb.AppendFormat(format, args); return this; }
		public LStringBuilder AppendLine() { _sb.AppendLine(); return this; }
		public LStringBuilder AppendLine(string value) { _sb.AppendLine(value); return this; }
		public LStringBuilder Replace(string oldValue, string newValue) { _sb.Replace(oldValue, newValue); return this; }
		public LStringBuilder Clear() { _sb.Clear(); return this; }
		public override string ToString() => _sb.ToString();
	}

	public static class EnumerableExtensions
	{
		public static LList<T> ToLList<T>(this IEnumerable<T> items) => new LList<T>(items);
	}
}
