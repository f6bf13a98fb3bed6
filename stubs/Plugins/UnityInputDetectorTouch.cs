// Replacement for the touch input library's touch (written from its callers; not the library's code).

/// <summary>
/// One touch handed to UnityInputDetectorBehaviour.OnTouch.
/// </summary>
public class UnityInputDetectorTouch {
}
