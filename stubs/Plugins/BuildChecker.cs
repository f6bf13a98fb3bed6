// Plain stand-in for the maker's deployment settings.

namespace DPDeploy {
	/// <summary>
	/// Which store and build plan this build is for.
	/// </summary>
	public static class BuildChecker {
		/// <summary>
		/// The build plan's name, set by the host; empty when none is chosen.
		/// </summary>
		public static string plan = string.Empty;

		/// <summary>
		/// Google for the plan of Android builds for Google's store, Other for the rest.
		/// </summary>
		public static DeploymentPlatform GetPlatform() {
			return plan == "AndroidGoogle" ? DeploymentPlatform.Google : DeploymentPlatform.Other;
		}

		/// <summary>
		/// The build plan's name, e.g. "AndroidHuawei".
		/// </summary>
		public static string GetPlan() {
			return plan;
		}
	}
}
