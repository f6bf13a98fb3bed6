using UnityEngine;

namespace QuataRen {
	/// <summary>
	/// Shows a text snippet of the loaded language.
	/// </summary>
	public class CsLanguageSnippet : MonoBehaviour {
		/// <summary>
		/// Shows the snippet with this id.
		/// </summary>
		public void SetSnippet(string snippetId) {
		}
	}
}
