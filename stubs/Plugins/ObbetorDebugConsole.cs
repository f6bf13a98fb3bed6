// Plain stand-in for the maker's debug console component.
using UnityEngine;

/// <summary>
/// The on-screen debug console the test mode adds.
/// </summary>
public class ObbetorDebugConsole : MonoBehaviour {
}
