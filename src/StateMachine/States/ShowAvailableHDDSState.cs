/*
 * Waits for the user to confirm an installation folder. On entering, it subscribes to the state
 * machine's OnInstallationFolderConfirmed. The handler unsubscribes, stores the chosen folder in
 * the data model and moves to CheckAvailableSpaceForFreshInstallState with the
 * checking-requirements text.
 */
using System;
using Data;
using StateMachine.Implementations;
using Views.ViewData;

namespace StateMachine.States
{
    public class ShowAvailableHDDSState : AbstractBaseState
    {
        public ShowAvailableHDDSState(IDataModel installationDataModel) : base(installationDataModel)
        {
        }

        public override void Enter()
        {
            JalleviaLauncherStateMachine.Instance.OnInstallationFolderConfirmed += InstallationFolderConfirmed;
        }

        private void InstallationFolderConfirmed(object sender, EventArgs selectedOption)
        {
            JalleviaLauncherStateMachine.Instance.OnInstallationFolderConfirmed -= InstallationFolderConfirmed;
            
            // The cast throws if the event carries anything other than SelectedHddOptionInputData,
            // which is the type UserSelectedInstallationFolder supplies.
            SelectedHddOptionInputData selectedHdd = (SelectedHddOptionInputData) selectedOption;
            _installationDataModel.SetSelectedOption(selectedHdd.SelectedHDDOption);
            NextState(new CheckAvailableSpaceForFreshInstallState(_installationDataModel),
            new InfoTextData(Utils.TextConstants.CHECKING_REQUIREMENTS_INFO_TEXT));
        }
    }
}
