// Plain stand-in for the maker's deployment settings.

namespace DPDeploy {
	/// <summary>
	/// Which store and build plan this build is for.
	/// </summary>
	public static class BuildChecker {
		public static DeploymentPlatform GetPlatform() {
			return DeploymentPlatform.Other;
		}

		/// <summary>
		/// The build plan's name, e.g. "AndroidHuawei".
		/// </summary>
		public static string GetPlan() {
			return string.Empty;
		}
	}
}
