/*
 * Decides between the update path and the fresh-install path. The input for the check is built
 * from the architecture folder on the data model and an installation path saved in PlayerPrefs. If
 * the command reports success, an installation was found: its folder becomes the selected option,
 * IsFreshInstall is set to false, and the flow continues to CheckPreviousInstallationState. An
 * error means none was found: IsFreshInstall is set to true and the flow goes straight to drive
 * selection. Either way the command's arguments are passed on.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Implementations.DataTransporters;
    using Commands.Implementations.DataTransporters.Interfaces;
    using Commands.Interfaces;
    using Data;
    using DefaultNamespace;
    using Services.Implementation;
    using ICommand = Commands.Interfaces.ICommand;

    public class CheckJalleviaInstallationState : AbstractBaseState
    {
        private readonly ICommand<IInstallationCommandInputData> _checkJalleviaInstallationCommand;

        public CheckJalleviaInstallationState(IDataModel installationDataModel) : base(installationDataModel)
        {
            _checkJalleviaInstallationCommand = new CheckJalleviaInstallationCommand();
        }

        public override void Enter()
        {
            _checkJalleviaInstallationCommand.OnSuccess += JalleviaInstalled;
            _checkJalleviaInstallationCommand.OnError += JalleviaNotInstalled;
            _checkJalleviaInstallationCommand.Execute(GetInstallationCommandData());
        }

        private InstallationCommandInputData GetInstallationCommandData()
        {
            PlayerPrefsPersistanceService playerPrefsPersistanceService = new PlayerPrefsPersistanceService();
            // The path stored under INSTALLATION_FOLDER_KEY is read, with NOT_SETTED given
            // alongside the key, and is handed to the command together with the architecture
            // folder.
            string registeredPath = playerPrefsPersistanceService.Get(new PersistanceInputData(Constants.INSTALLATION_FOLDER_KEY, Constants.NOT_SETTED)).Value;

            return new InstallationCommandInputData(_installationDataModel.GetArchitectureFolder(), registeredPath);
        }

        private void JalleviaInstalled(System.Object sender, EventArgs eventArgs)
        {
            _checkJalleviaInstallationCommand.OnSuccess -= JalleviaInstalled;
            _checkJalleviaInstallationCommand.OnError -= JalleviaNotInstalled;

            JalleviaInstallationData jalleviaInstallationData = (JalleviaInstallationData) eventArgs;
            _installationDataModel.SetSelectedOption(jalleviaInstallationData.InstallationFolder);
            // GetAvailableDrivesState later passes IsFreshInstall to its drive command, so this
            // flag picks the update branch there.
            _installationDataModel.IsFreshInstall = false;
            NextState(new CheckPreviousInstallationState(_installationDataModel), eventArgs);
        }

        private void JalleviaNotInstalled(System.Object sender, EventArgs eventArgs)
        {
            _checkJalleviaInstallationCommand.OnSuccess -= JalleviaInstalled;
            _checkJalleviaInstallationCommand.OnError -= JalleviaNotInstalled;
            // The error event is a normal outcome here, not a failure: it starts the fresh-install
            // branch.
            _installationDataModel.IsFreshInstall = true;
            NextState(new GetAvailableDrivesState(_installationDataModel), eventArgs);
        }
    }
}
