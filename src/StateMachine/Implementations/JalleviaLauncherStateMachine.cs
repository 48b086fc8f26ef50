/*
 * Singleton that drives the launcher's states and links them to the views. Initialize stores the
 * notifier, builds one InstallationDataModel and enters InitializationState, and states then move
 * on through ChangeState. User actions reported by the views are re-raised as events that the
 * waiting state has subscribed to, while download progress and completion go straight to the
 * notifier. Initialize must run before any other call, since ChangeState and the forwarding
 * methods use the notifier.
 */
using System;
using Notifier.Implementation;
using Notifier.Interface;
using StateMachine.Interfaces;
using StateMachine.States;
using Data;
using Views.ViewData;

namespace StateMachine.Implementations
{
    public sealed class JalleviaLauncherStateMachine : IInitializable, IStateMachine
    {
        private static readonly JalleviaLauncherStateMachine _instance = new JalleviaLauncherStateMachine();

        public static JalleviaLauncherStateMachine Instance
        {
            get { return _instance; }
        }

        private AbstractBaseState _currentState;
        private INotify _notifier;

        public event EventHandler OnInstallationFolderConfirmed;

        public event EventHandler OnDeepFreezeViewContinue;
        public int CleanSpaceRetryCounter { get; set; }

        public event EventHandler OnUserClickedRetryForEnoughSpaceButton;

        public void Initialize(INotify notifier)
        {
            _notifier = notifier;
            IDataModel installationDataModel = new InstallationDataModel();
            ChangeState(new InitializationState(installationDataModel), EventArgs.Empty);
        }

        public void ChangeState(AbstractBaseState state, EventArgs eventArgs)
        {
            // The first transition, from Initialize, is not announced because there is no current
            // state yet. Each later state is announced to the notifier before its Enter runs, so
            // the view switches before the state starts working.
            if (_currentState != null)
            {
                _notifier.Notify(state, eventArgs);
            }

            _currentState = state;
            _currentState.Enter();
        }

        public void UserSelectedInstallationFolder(SelectedHddOptionInputData selectedHddOptionInputData)
        {
            OnInstallationFolderConfirmed?.Invoke(this, selectedHddOptionInputData);
        }

        public void DeepFreezeViewContinue()
        {
            OnDeepFreezeViewContinue?.Invoke(this, EventArgs.Empty);
        }

        public void UserClickedRetryForEnoughSpaceButton()
        {
            OnUserClickedRetryForEnoughSpaceButton?.Invoke(this, EventArgs.Empty);

        }

        public void UpdateDownloadProgress(EventArgs progressBarEventData)
        {
            _notifier.UpdateDownloadProgress(this, progressBarEventData);
        }

        public void DownloadFinished()
        {
            _notifier.DownloadFinished(this, EventArgs.Empty);
        }
    }
}
