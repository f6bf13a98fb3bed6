/// <summary>
/// The post office's in-game UI.
/// </summary>
public class InGameUIPostoffice : InGameUI {
	public static InGameUIPostoffice inGameUIPostoffice;
}
