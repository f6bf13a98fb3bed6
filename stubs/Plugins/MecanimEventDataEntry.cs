// Replacement for the Mecanim event system's data entry (written from its callers; not the plug-in's code).

/// <summary>
/// One serialized block of events in a MecanimEventData.
/// </summary>
[System.Serializable]
public class MecanimEventDataEntry {
}
