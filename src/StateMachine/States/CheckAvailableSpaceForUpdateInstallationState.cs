/*
 * Prepares an update by fetching the remote file size, storing it on the data model and checking
 * the selected drive's free space against the estimated need. The steps run in a chain: the size
 * fetch's success handler starts the space check. Unlike the fresh-install check, too little space
 * is not an error here; it leads to launching the installed, outdated version with an info text.
 * There is no retry counter and no permission check. Only a failed size fetch ends in the general
 * error state.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Interfaces;
    using Data;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class CheckAvailableSpaceForUpdateInstallationState : AbstractBaseState
    {
        private Commands.Interfaces.ICommand<long, long> _checkEnoughDiskSpaceCommand;
        private Commands.Interfaces.ICommand<string> _getRemoteFileSize;

        public CheckAvailableSpaceForUpdateInstallationState(IDataModel installationDataModel) : base(installationDataModel)
        {
            this._getRemoteFileSize = new GetRemoteFileSizeCommand();
        }

        public override void Enter()
        {
            this._getRemoteFileSize.OnSuccess += this.RemoteFileSizeGetted;
            this._getRemoteFileSize.OnError += this.RemoteFileSizeError;
            this._getRemoteFileSize.Execute(this._installationDataModel.GetURLAddress());
        }

        private void RemoteFileSizeError(System.Object sender, EventArgs eventErrorData)
        {
            this._getRemoteFileSize.OnSuccess -= this.RemoteFileSizeGetted;
            this._getRemoteFileSize.OnError -= this.RemoteFileSizeError;
            this.NextState(new GeneralErroState(_installationDataModel), eventErrorData);
        }

        private void RemoteFileSizeGetted(System.Object sender, EventArgs eventArgs)
        {
            this._getRemoteFileSize.OnSuccess -= this.RemoteFileSizeGetted;
            this._getRemoteFileSize.OnError -= this.RemoteFileSizeError;
            // The cast assumes the success arguments are ContentLenghtInputData; any other type
            // throws InvalidCastException here.
            _installationDataModel.SetDownloadLength(((ContentLenghtInputData) eventArgs).ContentLength);
            this._checkEnoughDiskSpaceCommand = new CheckEnoughDiskSpaceCommand();
            this._checkEnoughDiskSpaceCommand.OnSuccess += this.DownloadApplication;
            this._checkEnoughDiskSpaceCommand.OnError += this.NotEnoughDiskSpace;
            this._checkEnoughDiskSpaceCommand.Execute(this._installationDataModel.GetAvailableSpaceOfSelectedDrive(), this._installationDataModel.GetEstimatedNeededSpace());
        }

        private void NotEnoughDiskSpace(System.Object sender, EventArgs eventErrorData)
        {
            this._checkEnoughDiskSpaceCommand.OnSuccess -= this.DownloadApplication;
            this._checkEnoughDiskSpaceCommand.OnError -= this.NotEnoughDiskSpace;
            // Too little space for the update is not fatal: the flow launches the version already
            // installed and shows a text saying so.
            this.NextState(new LaunchOutdatedVersionState(_installationDataModel), new InfoTextData(Utils.TextConstants.NOT_ENOUGH_SPACE_FOR_UPDATE_LAUNCH_OUTDATED_APP));
        }

        private void DownloadApplication(System.Object sender, EventArgs e)
        {
            this._checkEnoughDiskSpaceCommand.OnSuccess -= this.DownloadApplication;
            this._checkEnoughDiskSpaceCommand.OnError -= this.NotEnoughDiskSpace;
            // With enough space the download starts, and an info text announcing the new version
            // is passed to the next state.
            this.NextState(new DownloadFileState(_installationDataModel), new InfoTextData(Utils.TextConstants.NEW_VERSION_DOWNLOADING));
        }
    }
}
