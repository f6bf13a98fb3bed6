// Plain stand-in for the Android expansion-file (OBB) downloader, on a device stand-in.
using System.IO;
using UnityEngine;

/// <summary>
/// Finds and downloads the main expansion file; its licence server always refuses.
/// </summary>
public static class GooglePlayDownloader {
	public static string LVLKey;
	public static string obb_package;
	public static int obb_version;

	/// <summary>
	/// The device's external storage: a folder on this machine, set by the host; null when there is none.
	/// </summary>
	public static string externalStoragePath;

	/// <summary>
	/// Nothing to read from the device stand-in: obb_package and obb_version are kept as set.
	/// </summary>
	public static void Initialize() {
	}

	/// <summary>
	/// Null when no external storage is available.
	/// </summary>
	public static string GetExpansionFilePath() {
		return externalStoragePath;
	}

	/// <summary>
	/// Null when the main expansion file is not there.
	/// </summary>
	public static string GetMainOBBPath(string expansionFilePath) {
		string path = Path.Combine(expansionFilePath, "main." + obb_version + "." + obb_package + ".obb");
		return File.Exists(path) ? path : null;
	}

	/// <summary>
	/// The licence check always fails here, so nothing is downloaded.
	/// </summary>
	public static void FetchOBB() {
		Debug.LogWarning("GooglePlayDownloader: the licence server refused the licence check; the expansion file is not downloaded.");
	}
}
