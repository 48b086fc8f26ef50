/*
 * Connects the notifier's state events to the launcher screens and sends user clicks back through
 * the same notifier. Awake builds the notifier, subscribes the handlers and then hands the
 * notifier to the state machine singleton. Most screen events hide the views in _views and
 * activate one screen filled from the event args. Errors instead hide the non-error parent, and
 * progress updates the download screen in place.
 */
using System;
using DefaultNamespace;
using Notifier.Implementation;
using Notifier.Interface;
using StateMachine.Implementations;
using UnityEngine;
using Views;

public class ViewsController : MonoBehaviour
{
	/// <summary>
	/// On error only this object is hidden; the views' own active flags are left as they are.
	/// </summary>
	[SerializeField] private GameObject _NonErrorParentView;
	[SerializeField] private InfoView _infoView;
	[SerializeField] private ErrorView _errorView;
	[SerializeField] private SelectHDDView _selectHddView;
	[SerializeField] private RetryAdviceView _retryAdviceView;
	[SerializeField] private DownloadingView _downloadingView;
	[SerializeField] private DeepFreezeView _deepFreezeView;
	/// <summary>
	/// The screens that DisableAllViews hides; a view missing from this array stays active when
	/// another is shown.
	/// </summary>
	[SerializeField] private AbstractView[] _views;

	private INotify _notifier;

	void Awake()
	{
		_notifier = new ViewsNotifier();
		SubscribeListeners();
		// Handlers are subscribed first, so they are in place before the state machine receives
		// the notifier.
		JalleviaLauncherStateMachine.Instance.Initialize(_notifier);
	}

	private void SubscribeListeners()
	{
		// Several events share InfoView, so each of them must carry Data.InfoTextData args.
		_notifier.OnCheckingConnection += InfoView;
		_notifier.OnConnectionSuccess += InfoView;
		_notifier.OnCheckForRequirements += InfoView;
		_notifier.OnError += Error;
		_notifier.OnGetAllHDDAvailableData += ShowSelectHDDToInstall;
		_selectHddView.OnSelectHDDButtonPressed += UserSelectsInstallationFolder;
		_notifier.OnShowRetryAdvice += ShowRetryAdvice;
		_retryAdviceView.OnRetryPressed += RetryForEnoughSpace;
		_notifier.OnDownloadStarts += ShowDownloadView;
		_notifier.OnDownloadProgress += UpdateDownloadBar;
		_notifier.OnDownloadFinished += DownloadFinished;
		_notifier.OnLaunchingJallevia += InfoView;
		_notifier.OnLaunchOutdatedJallevia += InfoView;
		_notifier.OnDeepFreezeDetected += DeepFreezeView;
		_deepFreezeView.OnContinueButtonPressed += DeepFreezeViewOnContinueButtonPressed;
	}

	private void InfoView(object sender, EventArgs eventArgs)
	{
		DisableAllViews();
		// Direct cast: args of any other type throw InvalidCastException.
		Data.InfoTextData infoData = (Data.InfoTextData) eventArgs;
		_infoView.SetText(infoData.TextToShow);
		_infoView.gameObject.SetActive(true);
	}

	private void DeepFreezeView(object sender, EventArgs eventArgs)
	{
		DisableAllViews();
		_deepFreezeView.gameObject.SetActive(true);
	}

	private void Error(object sender, EventArgs eventErrorData)
	{
		_NonErrorParentView.gameObject.SetActive(false);
		Data.ErrorStateData errordata = (Data.ErrorStateData) eventErrorData;
		_errorView.SetErrorText(errordata.ErrorText);
		_errorView.gameObject.SetActive(true);
	}

	private void DownloadFinished(object sender, EventArgs eventArgs)
	{
		_downloadingView.DownloadCompleted();
	}

	private void UpdateDownloadBar(object sender, EventArgs progressBarData)
	{
		Data.ProgressBarEventData progressBar = (Data.ProgressBarEventData) progressBarData;

		// DownloadingView divides by 100, so this value is on a 0 to 100 scale.
		_downloadingView.UpdateProgressBar(progressBar.PercentageOfCompletion);
	}

	private void ShowDownloadView(object sender, EventArgs e)
	{
		DisableAllViews();
		_downloadingView.gameObject.SetActive(true);

		// The message is set only for InfoTextData args; otherwise the previous text stays.
		if (e is Data.InfoTextData text)
		{
			_downloadingView.SetMessageText(text.TextToShow);
		}
	}

	private void ShowRetryAdvice(object sender, EventArgs e)
	{
		DisableAllViews();
		_retryAdviceView.gameObject.SetActive(true);
	}

	private void RetryForEnoughSpace(object sender, EventArgs e)
	{
		// Forwards the retry click to the notifier; no view changes here.
		_notifier.UserClickedRetryForEnoughSpaceButton();
	}

	private void ShowSelectHDDToInstall(object sender, EventArgs availableDrivesFolder)
	{
		DisableAllViews();
		_selectHddView.gameObject.SetActive(true);

		// The view is activated before its data is set; SetHDDToSelect also fixes which folder
		// name browsing appends.
		AvailableInstallationFolders data = (AvailableInstallationFolders) availableDrivesFolder;
		_selectHddView.SetHDDToSelect(data);
	}

	private void UserSelectsInstallationFolder(object sender, EventArgs selectedOption)
	{
		Views.ViewData.SelectedHddOptionInputData data = (Views.ViewData.SelectedHddOptionInputData) selectedOption;
		_notifier.UserSelectedInstallationFolder(data);
	}

	private void DeepFreezeViewOnContinueButtonPressed(object sender, EventArgs e)
	{
		_notifier.DeepFreezeViewContinue();
	}

	private void DisableAllViews()
	{
		for (int i = 0; i < _views.Length; i++)
		{
			_views[i].gameObject.SetActive(false);
		}
	}
}
