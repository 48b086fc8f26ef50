/*
 * Screen with a continue button whose clicks are re-raised as OnContinueButtonPressed with empty
 * event args.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Views
{
	public class DeepFreezeView : AbstractView
	{
		[SerializeField] private Text _text;
		[SerializeField] private Button _button;
		
		public event EventHandler OnContinueButtonPressed;
		
		private void OnButtonClicked()
		{
			OnContinueButtonPressed?.Invoke(this, EventArgs.Empty);
		}

		void Awake()
		{
			_button.onClick.AddListener(OnButtonClicked);
		}

		void OnDestroy()
		{
			// Unhooks the listener added in Awake, so the button keeps no handler of a destroyed
			// view.
			_button.onClick.RemoveListener(OnButtonClicked);
		}

	}
}
