/*
 * Gets the drives' features and sends the flow down the update or fresh-install branch.
 * IsFreshInstall from the data model goes to the command, which answers through one of two success
 * events or OnError. Both success branches set the default installation path. If
 * IsDeepFreezeRunning is true, the next state is wrapped in DeepFreezeDetectedState so the user
 * must confirm before continuing. The update branch goes to the update space check with the
 * command's arguments. The fresh branch goes to drive selection with the available folders built
 * from the default folder and IsB2B. Errors go to the general error state.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Implementations.DataTransporters.Interfaces;
    using Commands.Interfaces;
    using Data;
    using DefaultNamespace;
    using UnityEngine;

    public class GetAvailableDrivesState : AbstractBaseState
    {
        /// <summary>
        /// Unlike a single-success command, this interface reports update and fresh-install results
        /// through separate events.
        /// </summary>
        private readonly IDriveFeatures _checkHDDAvailables;

        public GetAvailableDrivesState(IDataModel installationDataModel) : base(installationDataModel)
        {
            this._checkHDDAvailables = new CheckHDDAvailablesCommand();
        }

        public override void Enter()
        {
            this._checkHDDAvailables.OnGetDrivesFeaturesForUpdateInstallation += this.HDDDataGettedForUpdate;
            this._checkHDDAvailables.OnGetDrivesFeaturesForFreshInstallation += this.HDDDataGettedForFreshInstall;
            this._checkHDDAvailables.OnError += this.HDDDataEndedWithError;
            this._checkHDDAvailables.Execute(_installationDataModel.IsFreshInstall);
        }

        /// <summary>
        /// Chooses the Windows drive reader when the operating system family is Windows, and the
        /// Linux reader for every other family.
        /// </summary>
        private IDrivesInfo GetDrivesInfo()
        {
            IDrivesInfo drivesInfo;

            if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.Windows)
            {
                drivesInfo = new Commands.Implementations.DataTransporters.Interfaces.GetDrivesInfo();
            }
            else
            {
                drivesInfo = new Commands.Implementations.DataTransporters.Interfaces.GetDrivesInfoLinux();
            }

            return drivesInfo;
        }

        private void HDDDataGettedForUpdate(System.Object sender, EventArgs eventArgs)
        {
            this._checkHDDAvailables.OnGetDrivesFeaturesForUpdateInstallation -= this.HDDDataGettedForUpdate;
            this._checkHDDAvailables.OnGetDrivesFeaturesForFreshInstallation -= this.HDDDataGettedForFreshInstall;
            this._checkHDDAvailables.OnError -= this.HDDDataEndedWithError;
            // Sets the default installation path on the model before the update space check reads
            // the drive and folder data.
            this._installationDataModel.SetDefaultInstallationPath();

            if (this._installationDataModel.IsDeepFreezeRunning)
            {
                // The same arguments are stored for the deferred state and are also passed when
                // entering the wrapper.
                NextState(new DeepFreezeDetectedState(_installationDataModel, new DeepFreezeDetectedStateData(
                    new CheckAvailableSpaceForUpdateInstallationState(_installationDataModel), eventArgs)), eventArgs);
            }
            else
            {
                this.NextState(new CheckAvailableSpaceForUpdateInstallationState(_installationDataModel), eventArgs);
            }
        }

        private void HDDDataEndedWithError(System.Object sender, EventArgs errorEventArgs)
        {
            this._checkHDDAvailables.OnGetDrivesFeaturesForUpdateInstallation -= this.HDDDataGettedForUpdate;
            this._checkHDDAvailables.OnGetDrivesFeaturesForFreshInstallation -= this.HDDDataGettedForFreshInstall;
            this._checkHDDAvailables.OnError -= this.HDDDataEndedWithError;
            this.NextState(new GeneralErroState(_installationDataModel), errorEventArgs);
        }

        private void HDDDataGettedForFreshInstall(System.Object sender, EventArgs eventArgs)
        {
            this._checkHDDAvailables.OnGetDrivesFeaturesForUpdateInstallation -= this.HDDDataGettedForUpdate;
            this._checkHDDAvailables.OnGetDrivesFeaturesForFreshInstallation -= this.HDDDataGettedForFreshInstall;
            this._checkHDDAvailables.OnError -= this.HDDDataEndedWithError;
            this._installationDataModel.SetDefaultInstallationPath();

            // Reads DefaultInstallationFolder only after SetDefaultInstallationPath above, so the
            // default path is in place when the list is built.
            AvailableInstallationFolders availableInstallationFolders =
                new AvailableInstallationFolders(this._installationDataModel.DefaultInstallationFolder, this._installationDataModel.IsB2B);

            if (this._installationDataModel.IsDeepFreezeRunning)
            {
                // The folder list is both stored as the deferred arguments and passed to the
                // wrapper, just as in the update branch.
                this.NextState(new DeepFreezeDetectedState(_installationDataModel,
                    new DeepFreezeDetectedStateData(new ShowAvailableHDDSState(_installationDataModel),
                        availableInstallationFolders)), availableInstallationFolders);
            }
            else
            {
                this.NextState(
                    new ShowAvailableHDDSState(_installationDataModel),
                    availableInstallationFolders
                );
            }
        }
    }
}
