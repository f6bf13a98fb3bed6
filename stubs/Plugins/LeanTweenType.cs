// Replacement for the LeanTween tween plug-in's ease and loop types (written from its callers; not the plug-in's code).

/// <summary>
/// Ease curves and loop types a tween can take.
/// </summary>
public enum LeanTweenType {
	linear,
	easeOutQuad,
	easeOutCubic,
	easeInBack,
	easeOutBack,
	easeOutBounce,
	pingPong
}
