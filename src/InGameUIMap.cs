/// <summary>
/// The map's in-game UI; null in scenes without it.
/// </summary>
public class InGameUIMap : InGameUI {
	public static InGameUIMap inGameUIMap;

	protected override void Awake() {
		base.Awake();
		inGameUIMap = this;
	}

	void OnDestroy() {
		if (inGameUIMap == this) {
			inGameUIMap = null;
		}
	}
}
