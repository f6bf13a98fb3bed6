// Replacement for the Mecanim event system's emitter (written from its callers; not the plug-in's code).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the events of its data to the scripts of its animator's object while enabled: each frame, the
/// events of each layer's current state whose time was passed since the last frame and whose condition
/// holds. Without data of its own it reads the data given to MecanimEventManager.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MecanimEventEmitterWithData : MonoBehaviour {
	public MecanimEventData data;

	Animator animator;
	// Per layer: the state and normalized time seen last.
	readonly Dictionary<int, KeyValuePair<int, float>> seen = new Dictionary<int, KeyValuePair<int, float>>();

	void OnEnable() {
		animator = GetComponent<Animator>();
		seen.Clear();
		foreach (MecanimEventDataEntry entry in Entries())
			Passed(entry.layer);
	}

	void LateUpdate() {
		List<MecanimEventDataEntry> entries = Entries();
		Dictionary<int, KeyValuePair<float, float>> windows = new Dictionary<int, KeyValuePair<float, float>>();
		foreach (MecanimEventDataEntry entry in entries)
			if (!windows.ContainsKey(entry.layer))
				windows[entry.layer] = Passed(entry.layer);
		foreach (MecanimEventDataEntry entry in entries) {
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(entry.layer);
			if (!state.IsName(entry.stateName))
				continue;
			KeyValuePair<float, float> window = windows[entry.layer];
			foreach (MecanimEventDataEntry.TimedEvent e in entry.events) {
				if (!PassedTime(e.normalizedTime, window.Key, window.Value, state.loop) || !e.condition.Test(animator))
					continue;
				if (string.IsNullOrEmpty(e.parameter))
					gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				else
					gameObject.SendMessage(e.functionName, e.parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	List<MecanimEventDataEntry> Entries() {
		List<MecanimEventDataEntry> entries = new List<MecanimEventDataEntry>();
		foreach (MecanimEventData source in data != null ? new[] { data } : MecanimEventManager.dataSources)
			if (source != null && source.data != null)
				entries.AddRange(source.data);
		return entries;
	}

	// The normalized times passed on a layer since the last call, (from, to]; a state entered since
	// then counts from its start.
	KeyValuePair<float, float> Passed(int layer) {
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(layer);
		KeyValuePair<int, float> last;
		float from = seen.TryGetValue(layer, out last) && last.Key == state.fullPathHash ? last.Value : -1e-5f;
		seen[layer] = new KeyValuePair<int, float>(state.fullPathHash, state.normalizedTime);
		return new KeyValuePair<float, float>(from, state.normalizedTime);
	}

	static bool PassedTime(float time, float from, float to, bool loop) {
		if (!loop)
			return time > from && time <= to;
		return Mathf.Floor(to - time) > Mathf.Floor(from - time);
	}
}
