/*
 * Downloads the application file into the system temporary folder. The constructor writes the temp
 * path to the data model and builds the download description from the URL, the target file address
 * and the temp folder. Enter first deletes any file at the target address and starts the download
 * only after the deletion succeeds. While the download runs, progress events go to the state
 * machine singleton. On completion the singleton is told the download finished and the flow moves
 * to installation. A failed delete or download goes to the general error state with the command's
 * arguments.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Implementations.DataTransporters;
    using Commands.Interfaces;
    using Constants = DefaultNamespace.Constants;
    using Data;
    using Services;
    using Services.Implementation;
    using Services.Interface;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class DownloadFileState : AbstractBaseState
    {
        private DownloadOutputData _downloadOutputData;
        private ICommand<string> _deleteTempFileCommand;
        private IDownloadCommand _downloadFileCommand;

        public DownloadFileState(IDataModel installationDataModel) : base(installationDataModel)
        {
            // Built in the constructor, so the URL and file address are read from the data model
            // when the state is created, not when it is entered.
            this._downloadOutputData = GetDownloadOutputData();
        }

        public override void Enter()
        {
            this._deleteTempFileCommand = new DeleteTempFileCommand();
            this._deleteTempFileCommand.OnSuccess += this.TempFileDeleted;
            this._deleteTempFileCommand.OnError += this.ErrorDeletingTempFile;
            // The delete targets the same address the download will write to, so an earlier file
            // there is cleared first.
            this._deleteTempFileCommand.Execute(this._downloadOutputData.FileAddress);
        }

        private void TempFileDeleted(System.Object sender, EventArgs eventArgs)
        {
            this._deleteTempFileCommand.OnSuccess -= this.TempFileDeleted;
            this._deleteTempFileCommand.OnError -= this.ErrorDeletingTempFile;
            this.DownloadFile();
        }

        private void ErrorDeletingTempFile(System.Object sender, EventArgs eventErrorArgs)
        {
            this._deleteTempFileCommand.OnSuccess -= this.TempFileDeleted;
            this._deleteTempFileCommand.OnError -= this.ErrorDeletingTempFile;
            this.NextState(new GeneralErroState(_installationDataModel), eventErrorArgs);
        }

        private void DownloadFile()
        {
            this._downloadFileCommand = new DownloadFileCommand();
            this._downloadFileCommand.OnError += this.ErrorDownloading;
            this._downloadFileCommand.OnSuccess += this.FileCompleteDownloaded;
            // Progress stays subscribed for the whole download and is detached together with the
            // other two handlers on success or error.
            this._downloadFileCommand.OnDownloadingActive += this.DownloadProgress;
            this._downloadFileCommand.Execute(this._downloadOutputData);
        }

        private DownloadOutputData GetDownloadOutputData()
        {
            // Writes the system temp path to the shared data model before the address below is
            // read, where later states can also read it.
            _installationDataModel.TempFolder = System.IO.Path.GetTempPath();

            return new DownloadOutputData(
                _installationDataModel.GetURLAddress(),
                _installationDataModel.GetDownloadedFileAddress(),
                _installationDataModel.TempFolder
            );
        }

        private void FileCompleteDownloaded(System.Object sender, EventArgs eventArgs)
        {
            this._downloadFileCommand.OnError -= this.ErrorDownloading;
            this._downloadFileCommand.OnSuccess -= this.FileCompleteDownloaded;
            this._downloadFileCommand.OnDownloadingActive -= this.DownloadProgress;
            // The singleton is told the download finished before the switch to the installation
            // state.
            StateMachine.Implementations.JalleviaLauncherStateMachine.Instance.DownloadFinished();
            this.NextState(new InstallApplicationState(_installationDataModel), EventArgs.Empty);
        }

        private void DownloadProgress(System.Object sender, EventArgs progressBarEventData)
        {
            // Progress arguments are forwarded unchanged, once for each progress event the command
            // raises.
            StateMachine.Implementations.JalleviaLauncherStateMachine.Instance.UpdateDownloadProgress(progressBarEventData);
        }

        private void ErrorDownloading(System.Object sender, EventArgs eventErrorArgs)
        {
            this._downloadFileCommand.OnError -= this.ErrorDownloading;
            this._downloadFileCommand.OnSuccess -= this.FileCompleteDownloaded;
            this._downloadFileCommand.OnDownloadingActive -= this.DownloadProgress;
            this.NextState(new GeneralErroState(_installationDataModel), eventErrorArgs);
        }
    }
}
