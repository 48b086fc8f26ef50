/*
 * Screen whose retry button click is re-raised as OnRetryPressed with empty event args, for
 * ViewsController to pass on.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Views
{
	public class RetryAdviceView : AbstractView
	{
		[SerializeField] private Button _retryButton;
		public event EventHandler OnRetryPressed;

		void Awake()
		{
			_retryButton.onClick.AddListener(Retry);
		}

		private void Retry()
		{
			OnRetryPressed?.Invoke(this, EventArgs.Empty);
		}
	}
}
