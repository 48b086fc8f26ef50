/*
 * Shows whatever text is passed to SetErrorText in its text field.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Views
{
	public class ErrorView : AbstractView
	{
		[SerializeField] private Text _errorText;

		public void SetErrorText(string errorText)
		{
			_errorText.text = errorText;
		}
	}
}
