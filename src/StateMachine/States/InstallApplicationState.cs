/*
 * Installs the downloaded package. On entering, it builds InstallationOutputData from the shared
 * data model and runs InstallApplicationCommand with it. On success it moves to
 * LaunchJalleviaState with the B2B or B2C launching text; on failure it moves to GeneralErroState
 * with the command's error arguments. Both handlers unsubscribe from the command first, so a
 * further event from it is not handled again.
 */
using System;
using Commands.Implementations;
using Commands.Implementations.DataTransporters;
using Commands.Interfaces;
using Data;

namespace StateMachine.States
{
    public class InstallApplicationState : AbstractBaseState
    {
        private ICommand<InstallationOutputData> _installApplicationCommand;

        public InstallApplicationState(IDataModel installationDataModel) : base(installationDataModel)
        {
        }

        public override void Enter()
        {
            _installApplicationCommand = new InstallApplicationCommand();
            _installApplicationCommand.OnSuccess += InstallSuccessfullyCompleted;
            _installApplicationCommand.OnError += ErrorInstallingApplication;
            _installApplicationCommand.Execute(GetInstallationOutputData());
        }

        /// <summary>
        /// Reads the architecture folder, downloaded zip path, selected folder, server version,
        /// temp folder and executable path, so the model must already hold
        /// SelectedInstallationFolder, TempFolder and ServerVersion when this state is entered.
        /// </summary>
        private InstallationOutputData GetInstallationOutputData()
        {
            return new InstallationOutputData(_installationDataModel.GetArchitectureFolder(),
                                              _installationDataModel.GetDownloadedFileAddress(),
                                              _installationDataModel.SelectedInstallationFolder,
                                              _installationDataModel.ServerVersion,
                                              _installationDataModel.TempFolder,
                                              _installationDataModel.GetExecutablePath());
        }

        private void InstallSuccessfullyCompleted(object sender, EventArgs eventArgs)
        {
            _installApplicationCommand.OnSuccess -= InstallSuccessfullyCompleted;
            _installApplicationCommand.OnError -= ErrorInstallingApplication;
            
            string textInfo = _installationDataModel.IsB2B ? Utils.TextConstants.EXECUTING_JALLEVIA_INFO_TEXT_B2B : Utils.TextConstants.EXECUTING_JALLEVIA_INFO_TEXT_B2C;

            NextState(new LaunchJalleviaState(_installationDataModel), new InfoTextData(textInfo));
        }

        private void ErrorInstallingApplication(object sender, EventArgs eventErrorArgs)
        {
            _installApplicationCommand.OnSuccess -= InstallSuccessfullyCompleted;
            _installApplicationCommand.OnError -= ErrorInstallingApplication;
            NextState(new GeneralErroState(_installationDataModel), eventErrorArgs);
        }
    }
}
