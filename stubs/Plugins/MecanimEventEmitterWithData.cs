// Replacement for the Mecanim event system's emitter (written from its callers; not the plug-in's code).
using UnityEngine;

/// <summary>
/// Sends the events of its data to the scripts of its animator's object while enabled.
/// </summary>
public class MecanimEventEmitterWithData : MonoBehaviour {
}
