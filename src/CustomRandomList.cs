using System.Collections.Generic;

/// <summary>
/// A random pool whose remaining items the owner edits: GetAny takes its pick out of the pool,
/// and the owner puts items back or takes them out.
/// </summary>
public class CustomRandomList<T> : RandomList<T> {
	public CustomRandomList(List<T> source) : base(source) {
	}

	public List<T> GetRemaining() {
		return remaining;
	}

	public List<T> GetSource() {
		return source;
	}

	/// <summary>
	/// An item already in the pool is not added twice.
	/// </summary>
	public void AddToRemaining(T item) {
		if (!remaining.Contains(item)) {
			remaining.Add(item);
		}
	}

	/// <summary>
	/// Takes every copy of the item out of the pool.
	/// </summary>
	public void RemoveFromRemaining(T item) {
		remaining.RemoveAll(o => EqualityComparer<T>.Default.Equals(o, item));
	}
}
