/*
 * Connects the state machine to its listeners. Notify takes a state and its event data, user
 * actions come in through the other methods, and listeners subscribe to the events for each stage,
 * from the connection check to launch. UpdateDownloadProgress and DownloadFinished have the
 * EventHandler signature, so they can be attached directly to a command's events.
 */
using System;
using Views.ViewData;

namespace Notifier.Interface
{
    public interface INotify
    {
        event EventHandler OnCheckingConnection;
        event EventHandler OnConnectionSuccess;
        event EventHandler OnError;
        event EventHandler OnGetAllHDDAvailableData;
        event EventHandler OnCheckForRequirements;
        event EventHandler OnShowRetryAdvice;
        event EventHandler OnDownloadStarts;
        event EventHandler OnDownloadProgress;
        event EventHandler OnDownloadFinished;
        event EventHandler OnLaunchingJallevia;
        event EventHandler OnLaunchOutdatedJallevia;
        event EventHandler OnDeepFreezeDetected;
        void Notify(StateMachine.States.AbstractBaseState state, EventArgs eventArgs);
        void UserSelectedInstallationFolder(SelectedHddOptionInputData selectedHddOptionInputData);
        void DeepFreezeViewContinue();
        void UserClickedRetryForEnoughSpaceButton();
        void UpdateDownloadProgress(object sender, EventArgs progressBarEventData);
        void DownloadFinished(object sender, EventArgs eventArgs);
    }
}
