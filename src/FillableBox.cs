using UnityEngine;

/// <summary>
/// A box being filled in a post-office minigame; MinigamesManager holds the current one.
/// </summary>
public class FillableBox : MonoBehaviour {
}
