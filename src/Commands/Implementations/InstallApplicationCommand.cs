/*
 * Installs a downloaded build in four steps, in this order: remove the previous installation,
 * extract the archive into the selected folder, save the folder and version to player prefs, then
 * delete the archive. A failure in either of the first two steps stops the run. Deletion,
 * extraction and temp-file failures each raise OnError with their own message. OnSuccess is raised
 * only after the archive is deleted.
 */
using System;
using System.IO;
using System.IO.Compression;
using Commands.Implementations.DataTransporters;
using Commands.Interfaces;
using Data;
using DefaultNamespace;
using Services.Implementation;

namespace Commands.Implementations
{
    public class InstallApplicationCommand : ICommand<InstallationOutputData>
    {
        private InstallationOutputData _installationOutputData;
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute(InstallationOutputData installationOutputData)
        {
            _installationOutputData = installationOutputData;
            // Short-circuit evaluation skips extraction when the folder could not be cleared, and
            // nothing is persisted unless both steps succeeded.
            if (!DeletePreviousInstallationFolder() || !UnzipApplication()) return;
            SetPersistanceOptions();
            DeleteTempFile();
        }


        private bool DeletePreviousInstallationFolder()
        {
            try
            {
                // The folder is removed, with all its contents, only when an executable exists at
                // ExecutablePath.
                if (File.Exists(_installationOutputData.ExecutablePath))
                {
                    Directory.Delete(_installationOutputData.SelectedInstallationFolder, true);
                }

                return true;
            }
            catch (Exception) { OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.DELETE_PREVIOUS_INSTALLATION_ERROR)); return false; }
        }

        private bool UnzipApplication()
        {
            // The two-argument ExtractToDirectory throws if a file it would write already exists,
            // so leftovers in the folder end in UNZIP_ERROR.
            try { ZipFile.ExtractToDirectory(_installationOutputData.DownloadedFileAddress, _installationOutputData.SelectedInstallationFolder); return true; }
            catch (Exception) { OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.UNZIP_ERROR)); return false; }
        }

        private void SetPersistanceOptions()
        {
            var playerPrefPersistance = new PlayerPrefsPersistanceService();
            var installationFolderPersistance =
                new PersistanceInputData(Constants.INSTALLATION_FOLDER_KEY, _installationOutputData.SelectedInstallationFolder);
            playerPrefPersistance.Save(installationFolderPersistance);

            // This is saved before the archive is deleted, so if DeleteTempFile later fails, the
            // version is already recorded as installed while OnError is raised.
            var installedVersion =
                new PersistanceInputData(Constants.INSTALLED_VERSION, _installationOutputData.ServerVersion);
            playerPrefPersistance.Save(installedVersion);
        }

        private void DeleteTempFile()
        {
            try
            {
                File.Delete(_installationOutputData.DownloadedFileAddress);
                OnSuccess?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception) { OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.DELETE_TEMP_FILE_ERROR)); }
        }
    }
}
