/*
 * Shows download progress as an image fill and a percentage label, plus a free message line.
 */
using UnityEngine.UI;

namespace Views
{
	using UnityEngine;

	public class DownloadingView : AbstractView
	{
		[SerializeField] private Image _loadingImage;
		[SerializeField] private Text _progressText;
		[SerializeField] private Text _messageText;
		
		public void UpdateProgressBar(float progress)
		{
			// Takes a value from 0 to 100: 42.7 fills 0.427 and reads "42%", because the int cast
			// truncates.
			_loadingImage.fillAmount = progress / 100;
			_progressText.text = $"{(int) progress}%";
		}

		public void DownloadCompleted()
		{
			UpdateProgressBar(100);
		}

		public void SetMessageText(string message)
		{
			_messageText.text = message;
		}
	}
}
