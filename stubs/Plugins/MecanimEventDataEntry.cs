// Replacement for the Mecanim event system's data entry (written from its callers; not the plug-in's code).

/// <summary>
/// One serialized block of events in a MecanimEventData: the events of one state of one layer.
/// </summary>
[System.Serializable]
public class MecanimEventDataEntry {
	/// <summary>
	/// An event sent when its state passes normalizedTime and its condition holds.
	/// </summary>
	[System.Serializable]
	public class TimedEvent {
		public float normalizedTime;
		public string functionName;
		/// <summary>
		/// Sent as the message's argument unless empty.
		/// </summary>
		public string parameter;
		public EventCondition condition = new EventCondition();
	}

	public string stateName;
	public int layer;
	public TimedEvent[] events = new TimedEvent[0];
}
