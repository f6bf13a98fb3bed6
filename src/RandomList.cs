using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws items at random without putting them back; once every item was drawn, a new round
/// starts with all of them.
/// </summary>
public class RandomList<T> {
	protected List<T> source;
	protected List<T> remaining;

	/// <summary>
	/// The list is kept, not copied: items added to it later join the next round.
	/// </summary>
	public RandomList(List<T> source) {
		this.source = source;
		remaining = new List<T>(source);
	}

	/// <summary>
	/// Returns default(T) when the source list is empty.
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
}
