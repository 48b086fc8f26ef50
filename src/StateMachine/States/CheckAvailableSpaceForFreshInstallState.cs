/*
 * Checks, before a fresh install, that the download fits on the chosen drive and that the chosen
 * folder can be written, then hands over to the download. Enter starts a chain of three commands,
 * each started from the success handler of the one before: fetch the remote file size and store it
 * in the data model, compare the drive's free space with the estimated need, then check the
 * selected folder's permissions. Every handler detaches both handlers of its command before moving
 * on. A failed size fetch or permission check ends in the general error state. Too little space
 * leads to retry advice until a retry counter shared on the state machine singleton reaches its
 * limit.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Interfaces;
    using Data;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class CheckAvailableSpaceForFreshInstallState : AbstractBaseState
    {
        /// <summary>
        /// Count of failed space checks, read from the state machine singleton, at which the flow
        /// stops offering retry advice and goes to the error state instead.
        /// </summary>
        private const int MAX_RETRIES = 3;
        private Commands.Interfaces.ICommand<long, long> _checkEnoughDiskSpaceCommand;
        private Commands.Interfaces.ICommand<string> _getRemoteFileSize;
        private Commands.Interfaces.ICommand<string> _checkSelectedPathPermissions;

        public CheckAvailableSpaceForFreshInstallState(IDataModel installationDataModel) : base(installationDataModel)
        {
            // Only the size command is built up front. The space and permission commands are
            // created when the chain reaches them, so a state that fails at the first step never
            // builds them.
            this._getRemoteFileSize = new GetRemoteFileSizeCommand();
        }

        public override void Enter()
        {
            this._getRemoteFileSize.OnSuccess += this.RemoteFileSizeGetted;
            this._getRemoteFileSize.OnError += this.RemoteFileSizeError;
            this._getRemoteFileSize.Execute(this._installationDataModel.GetURLAddress());
        }

        private void RemoteFileSizeGetted(System.Object sender, System.EventArgs eventArgs)
        {
            ContentLenghtInputData contentLenghtInputData = (ContentLenghtInputData)eventArgs;
            // Stored on the shared data model before the space check starts, so the remote size is
            // there for the estimate read below and for later states.
            _installationDataModel.SetDownloadLength(contentLenghtInputData.ContentLength);
            this._getRemoteFileSize.OnSuccess -= this.RemoteFileSizeGetted;
            this._getRemoteFileSize.OnError -= this.RemoteFileSizeError;
            this._checkEnoughDiskSpaceCommand = new CheckEnoughDiskSpaceCommand();
            this._checkEnoughDiskSpaceCommand.OnSuccess += this.EnoughSpaceToContinue;
            this._checkEnoughDiskSpaceCommand.OnError += this.NotEnoughSpace;
            // Free space is passed first and the needed space second. The command answers through
            // OnSuccess when there is enough room and through OnError when there is not.
            this._checkEnoughDiskSpaceCommand.Execute(this._installationDataModel.GetAvailableSpaceOfSelectedDrive(), this._installationDataModel.GetEstimatedNeededSpace());
        }

        private void EnoughSpaceToContinue(System.Object sender, System.EventArgs eventArgs)
        {
            this._checkEnoughDiskSpaceCommand.OnSuccess -= this.EnoughSpaceToContinue;
            this._checkEnoughDiskSpaceCommand.OnError -= this.NotEnoughSpace;
            this._checkSelectedPathPermissions = new CheckSelectedPathPermissions();
            this._checkSelectedPathPermissions.OnSuccess += this.CheckSelectedPathPermissionsSuccess;
            this._checkSelectedPathPermissions.OnError += this.CheckSelectedPathPermissionsError;
            // The permission check runs on the folder the user selected, only after the space
            // check has passed.
            this._checkSelectedPathPermissions.Execute(_installationDataModel.SelectedInstallationFolder);
        }

        private void NotEnoughSpace(System.Object sender, EventArgs eventArgs)
        {
            this._checkEnoughDiskSpaceCommand.OnSuccess -= this.EnoughSpaceToContinue;
            this._checkEnoughDiskSpaceCommand.OnError -= this.NotEnoughSpace;
            // The counter lives on the singleton, not on this state, so it keeps counting across
            // separate instances of this state.
            StateMachine.Implementations.JalleviaLauncherStateMachine.Instance.CleanSpaceRetryCounter++;
            // Example: a counter at 2 becomes 3 here, reaches MAX_RETRIES and goes to the error
            // state; a counter at 1 becomes 2 and falls through to retry advice.
            if (this.ExitIfMaxRetriesReached())
            {                
                return;
            }

            this.NextState(new ShowRetryAdviceState(this._installationDataModel), EventArgs.Empty);
        }

        /// <summary>
        /// Returns true only after it has already switched to the error state, so the caller must
        /// return at once and not call NextState a second time.
        /// </summary>
        private bool ExitIfMaxRetriesReached()
        {
            if (StateMachine.Implementations.JalleviaLauncherStateMachine.Instance.CleanSpaceRetryCounter >= MAX_RETRIES)
            {
                NextState(new GeneralErroState(_installationDataModel),
                    new ErrorStateData(
                        Utils.TextConstants.MAX_RETRIES_ERROR));
                return true;
            }

            return false;
        }

        private void RemoteFileSizeError(System.Object sender, EventArgs eventErrorData)
        {
            this._getRemoteFileSize.OnSuccess -= this.RemoteFileSizeGetted;
            this._getRemoteFileSize.OnError -= this.RemoteFileSizeError;
            // The command's own error arguments are handed unchanged to the error state.
            this.NextState(new GeneralErroState(_installationDataModel), eventErrorData);
        }

        private void CheckSelectedPathPermissionsSuccess(object sender, EventArgs e)
        {
            this._checkSelectedPathPermissions.OnSuccess -= this.CheckSelectedPathPermissionsSuccess;
            this._checkSelectedPathPermissions.OnError -= this.CheckSelectedPathPermissionsError;
            this.NextState(new DownloadFileState(_installationDataModel), EventArgs.Empty);
        }

        private void CheckSelectedPathPermissionsError(object sender, EventArgs e)
        {
            this._checkSelectedPathPermissions.OnSuccess -= this.CheckSelectedPathPermissionsSuccess;
            this._checkSelectedPathPermissions.OnError -= this.CheckSelectedPathPermissionsError;
            // A fixed permissions text is sent instead of the command's arguments.
            this.NextState(new GeneralErroState(_installationDataModel), new ErrorStateData(Utils.TextConstants.PERMISSIONS_ERROR));
        }
    }
}
