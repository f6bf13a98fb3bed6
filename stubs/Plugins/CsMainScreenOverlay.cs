// Plain stand-in for the maker's cross-promotion overlay.

/// <summary>
/// The cross-promotion overlay on the main screen; it reads and drives the game through an
/// ICsConnector.
/// </summary>
public static class CsMainScreenOverlay {
	public static void Initialize(ICsConnector connector) {
	}

	public static void AnimateInOverlay() {
	}

	public static void ImmediatelyShowOverlay() {
	}

	public static bool IsOnScreenPromoPageOpen() {
		return false;
	}

	/// <summary>
	/// True while the overlay covers the screen, so touches must not reach the game.
	/// </summary>
	public static bool IsScreenCovering() {
		return false;
	}
}
