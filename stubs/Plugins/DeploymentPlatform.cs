// Plain stand-in for the maker's deployment settings.

namespace DPDeploy {
	/// <summary>
	/// The store a build is for: Google takes the expansion-file download, Other does not.
	/// </summary>
	public enum DeploymentPlatform {
		Google,
		Other
	}
}
