using UnityEngine;

namespace QuataRen {
	/// <summary>
	/// Shows a text snippet of the loaded language.
	/// </summary>
	public class CsLanguageSnippet : MonoBehaviour {
		private string snippetId;

		/// <summary>
		/// The snippet's text in the loaded language, drawn by the Renderer beside it.
		/// </summary>
		public string text { get; private set; }

		/// <summary>
		/// Shows the snippet with this id in the device's language, loading it first.
		/// </summary>
		public void SetSnippet(string snippetId) {
			this.snippetId = snippetId;
			LanguageManager.Load(Application.systemLanguage);
			LanguageManager.AddListener(Refresh);
			Refresh();
		}

		void Refresh() {
			text = LanguageManager.GetSnippet(snippetId);
		}

		void OnDestroy() {
			LanguageManager.RemoveListener(Refresh);
		}
	}
}
