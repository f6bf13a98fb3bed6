using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A random pool whose remaining items the owner edits: GetAny takes its pick out of the pool,
/// and the owner puts items back or takes them out.
/// </summary>
public class CustomRandomList<T> {
	List<T> source;
	List<T> remaining;

	/// <summary>
	/// The source list is kept, not copied; the pool starts with all of its items.
	/// </summary>
	public CustomRandomList(List<T> source) {
		this.source = source;
		remaining = new List<T>(source);
	}

	/// <summary>
	/// Draws from the remaining pool and removes the pick. An empty pool is first refilled from
	/// the source; with an empty source this returns default(T).
	/// </summary>
	public T GetAny() {
		if (remaining.Count == 0) {
			remaining.AddRange(source);
		}
		if (remaining.Count == 0) {
			return default(T);
		}
		int index = Random.Range(0, remaining.Count);
		T item = remaining[index];
		remaining.RemoveAt(index);
		return item;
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
