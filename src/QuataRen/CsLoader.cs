using UnityEngine;

namespace QuataRen {
	/// <summary>
	/// Level loading shared by the maker's games.
	/// </summary>
	public class CsLoader {
		/// <summary>
		/// Starts loading the scene on top of the open ones; yield on the result to wait for it.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
			return Application.LoadLevelAdditiveAsync(levelName);
		}
	}
}
