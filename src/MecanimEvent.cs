/*
 * Enums for event condition parameter types, comparison modes and loop handling modes.
 */
using UnityEngine;

public enum EventConditionParamTypes{
	Int,
	Float,
	Boolean
}

public enum EventConditionModes{
	Equal,
	NotEqual,
	GreaterThan,
	LessThan,
	GreaterEqualThan,
	LessEqualThan
}

public enum EventLoopHandleModes{
	Ignore,
	Last,
	All
}
