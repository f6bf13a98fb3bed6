/// <summary>
/// Loads the game's levels by kind.
/// </summary>
public class PostmanLoader {
	public enum LevelType {
		Intro,
		PostOfficeLevel,
		MapLevel,
		CsParentsPageLandscape
	}

	public static void LoadLevel(LevelType levelType) {
		CustomLoader.LoadLevel(SceneName(levelType));
	}

	/// <summary>
	/// The scene of each level; CustomCsConnector.ClosePromoPage loads "intro" by name.
	/// </summary>
	static string SceneName(LevelType levelType) {
		switch (levelType) {
			case LevelType.Intro: return "intro";
			case LevelType.PostOfficeLevel: return "postoffice";
			case LevelType.MapLevel: return "map";
			default: return "CsParentsPageLandscape";
		}
	}
}
