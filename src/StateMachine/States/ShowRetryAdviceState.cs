/*
 * Waits for the retry button. On entering, it subscribes to
 * OnUserClickedRetryForEnoughSpaceButton, and on the click it unsubscribes and goes to
 * GetAvailableDrivesState with empty arguments. Unsubscribing first keeps this state from reacting
 * to later clicks once it has moved on.
 */
using System;
using Data;
using StateMachine.Implementations;

namespace StateMachine.States
{
    public class ShowRetryAdviceState : AbstractBaseState
    {
        public ShowRetryAdviceState(IDataModel installationDataModel) : base(installationDataModel)
        {
        }

        public override void Enter()
        {
            JalleviaLauncherStateMachine.Instance.OnUserClickedRetryForEnoughSpaceButton += ReturnToShowAvailableHDDState;
        }

        private void ReturnToShowAvailableHDDState(object sender, EventArgs e)
        {
            JalleviaLauncherStateMachine.Instance.OnUserClickedRetryForEnoughSpaceButton -= ReturnToShowAvailableHDDState;
            
            NextState(new GetAvailableDrivesState(_installationDataModel), EventArgs.Empty);
        }
    }
}
