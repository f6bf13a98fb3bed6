/// <summary>
/// What an in-game button does; InGameUI finds its buttons by this.
/// </summary>
public enum UIButtonType {
	BackPOMainScene,
	ToPostOffice
}
