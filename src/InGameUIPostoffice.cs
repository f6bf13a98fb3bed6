/// <summary>
/// The post office's in-game UI.
/// </summary>
public class InGameUIPostoffice : InGameUI {
	public static InGameUIPostoffice inGameUIPostoffice;

	protected override void Awake() {
		base.Awake();
		inGameUIPostoffice = this;
	}

	void OnDestroy() {
		if (inGameUIPostoffice == this) {
			inGameUIPostoffice = null;
		}
	}
}
