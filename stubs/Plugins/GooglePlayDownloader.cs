// Plain stand-in for the Android expansion-file (OBB) downloader.

/// <summary>
/// Finds and downloads the main expansion file; its licence server always refuses.
/// </summary>
public static class GooglePlayDownloader {
	public static string LVLKey;
	public static string obb_package;
	public static int obb_version;

	public static void Initialize() {
	}

	/// <summary>
	/// Null when no external storage is available.
	/// </summary>
	public static string GetExpansionFilePath() {
		return null;
	}

	/// <summary>
	/// Null when the main expansion file is not there.
	/// </summary>
	public static string GetMainOBBPath(string expansionFilePath) {
		return null;
	}

	public static void FetchOBB() {
	}
}
