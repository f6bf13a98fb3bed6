/*
 * Holds a serializable list of Animator parameter checks that must all hold. Test reads each
 * entry's named parameter from the given Animator, compares it with the entry's stored value, and
 * returns false at the first check that fails.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EventCondition {
    public List<EventConditionEntry> conditions = new List<EventConditionEntry>();

    public bool Test(Animator animator){
        // An empty list always passes.
        if(conditions.Count == 0){
            return true;
        }
        foreach(EventConditionEntry conditionEntry in conditions) {
            // Entries with no parameter name are skipped, so a list that holds only unnamed
            // entries passes.
            if(string.IsNullOrEmpty(conditionEntry.conditionParam)){
                continue;
            }
            // A parameter type outside the three cases leaves the entry passing.
            switch(conditionEntry.conditionParamType) {
                case EventConditionParamTypes.Int:
                    int iVal = animator.GetInteger(conditionEntry.conditionParam);
                    switch(conditionEntry.conditionMode) {
                        case EventConditionModes.Equal:
                            if(iVal != conditionEntry.intValue){
                                return false;
                            }
                            break;
                        case EventConditionModes.NotEqual:
                            if(iVal == conditionEntry.intValue){
                                return false;
                            }
                            break;
                        // With intValue 3, a value of 3 fails and a value of 4 passes.
                        case EventConditionModes.GreaterThan:
                            if(iVal <= conditionEntry.intValue){
                                return false;
                            }
                            break;
                        case EventConditionModes.LessThan:
                            if(iVal >= conditionEntry.intValue){
                                return false;
                            }
                            break;
                        case EventConditionModes.GreaterEqualThan:
                            if(iVal < conditionEntry.intValue){
                                return false;
                            }
                            break;
                        case EventConditionModes.LessEqualThan:
                            if(iVal > conditionEntry.intValue){
                                return false;
                            }          
                            break;
                    }
                    break;
                case EventConditionParamTypes.Float:
                    float fVal = animator.GetFloat(conditionEntry.conditionParam);
                    // Floats are checked only for GreaterThan and LessThan; any other mode lets
                    // the entry pass.
                    switch(conditionEntry.conditionMode) {
                        case EventConditionModes.GreaterThan:
                            if(fVal <= conditionEntry.floatValue){
                                return false;
                            }
                            break;
                        case EventConditionModes.LessThan:
                            if(fVal >= conditionEntry.floatValue){
                                return false;
                            }
                            break;
                    }
                    break;
                case EventConditionParamTypes.Boolean:
                    // Boolean entries ignore conditionMode and pass only on an exact match with
                    // boolValue.
                    bool bVal = animator.GetBool(conditionEntry.conditionParam);
                    if(bVal != conditionEntry.boolValue) {
                        return false;
                    }
                    break;
            }
        }
        // Reached only when no entry failed.
        return true;
    }
}
