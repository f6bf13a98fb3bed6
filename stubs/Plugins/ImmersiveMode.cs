// Plain stand-in for the Android immersive-mode service.

/// <summary>
/// Keeps the current Android activity full screen.
/// </summary>
public static class ImmersiveMode {
	public static bool ContainsCurrentActivity() {
		return false;
	}

	public static void AddCurrentActivity() {
	}
}
