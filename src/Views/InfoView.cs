/*
 * Shows a given string through a UI Text component assigned in the Unity inspector.
 */
using UnityEngine;

namespace Views {
	public class InfoView : AbstractView {
		[SerializeField]
		private UnityEngine.UI.Text _text;

		public void SetText(string newText) {
			_text.text = newText;
		}
	}
}
