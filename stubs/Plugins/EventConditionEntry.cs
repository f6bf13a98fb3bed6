// Replacement for the Mecanim event system's condition entry (written from its callers; not the plug-in's code).

/// <summary>
/// One test of an animator parameter; EventCondition.Test combines the entries.
/// </summary>
[System.Serializable]
public class EventConditionEntry {
	public string conditionParam;
	public EventConditionParamTypes conditionParamType;
	public EventConditionModes conditionMode;
	public int intValue;
	public float floatValue;
	public bool boolValue;
}
