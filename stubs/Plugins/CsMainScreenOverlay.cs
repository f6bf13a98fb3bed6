// Plain stand-in for the maker's cross-promotion overlay.
using UnityEngine;

/// <summary>
/// The cross-promotion overlay on the main screen; it reads and drives the game through an
/// ICsConnector.
/// </summary>
public static class CsMainScreenOverlay {
	/// <summary>
	/// How long the overlay takes to come in when animated.
	/// </summary>
	const float comeInTime = 1f;

	static ICsConnector connector;
	static float comingInUntil;
	static bool promoPageOpen;

	/// <summary>
	/// Keeps the connector; the overlay starts hidden with its promo page closed.
	/// </summary>
	public static void Initialize(ICsConnector csConnector) {
		connector = csConnector;
		comingInUntil = 0f;
		promoPageOpen = false;
	}

	public static void AnimateInOverlay() {
		comingInUntil = Time.time + comeInTime;
	}

	public static void ImmediatelyShowOverlay() {
		comingInUntil = 0f;
	}

	/// <summary>
	/// The player touches the promo button: the page opens over the game when the connector wants
	/// it on screen, else the connector opens its own; nothing happens while the game is busy.
	/// </summary>
	public static void OpenPromoPage() {
		if (connector.IsApplicationBusy())
			return;
		if (connector.IsOnScreenPromoPage())
			promoPageOpen = true;
		else
			connector.OpenPromoPage();
	}

	public static bool IsOnScreenPromoPageOpen() {
		return promoPageOpen;
	}

	/// <summary>
	/// True while the overlay covers the screen, so touches must not reach the game.
	/// </summary>
	public static bool IsScreenCovering() {
		return promoPageOpen || Time.time < comingInUntil;
	}
}
