// Plain stand-in for the 2D toolkit's sprite component.
using UnityEngine;

/// <summary>
/// A 2D sprite; drawn through its object's Renderer.
/// </summary>
public class tk2dSprite : MonoBehaviour {
}
