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
	}
}
