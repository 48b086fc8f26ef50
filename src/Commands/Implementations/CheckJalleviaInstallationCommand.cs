/*
 * Validates the installation folder from IInstallationCommandInputData and reports the outcome
 * through events. SendEvents runs the checks in order: a null, empty or NOT_SETTED folder raises
 * OnError with empty arguments, and so does a folder that does not exist on disk. Only a folder
 * that passes both checks leads to OnSuccess, with JalleviaInstallationData holding the same path.
 * Each check returns true after raising its error so SendEvents stops there, and at most one event
 * is raised per call.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Commands.Implementations.DataTransporters.Interfaces;
using Commands.Interfaces;

namespace Commands.Implementations
{
    public class CheckJalleviaInstallationCommand : ICommand<IInstallationCommandInputData>
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute(IInstallationCommandInputData inputData)
        {
            SendEvents(inputData);
        }

        private async void SimulateDelay(IInstallationCommandInputData inputData)
        {
            await Task.Delay(3000);
            SendEvents(inputData);
        }
        
        private void SendEvents(IInstallationCommandInputData inputData)
        {
            if (InstallationFolderIsNotSetted(inputData))
            {
                return;
            }

            if (InstallationFolderNotExists(inputData))
            {
                return;
            }

            SendInstallationFolder(inputData);
        }

        private bool InstallationFolderIsNotSetted(IInstallationCommandInputData inputData)
        {
            // The string check runs first, so Directory.Exists is only reached with a set value;
            // Equals is an exact match, so only that precise text counts as unset.
            if (string.IsNullOrEmpty(inputData.InstallationFolder) ||
                inputData.InstallationFolder.Equals(DefaultNamespace.Constants.NOT_SETTED))
            {
                OnError?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        private bool InstallationFolderNotExists(IInstallationCommandInputData inputData)
        {
            if (!Directory.Exists(inputData.InstallationFolder))
            {
                OnError?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        private void SendInstallationFolder(IInstallationCommandInputData inputData)
        {
            JalleviaInstallationData data = new JalleviaInstallationData(inputData.InstallationFolder);
            OnSuccess?.Invoke(this, data);
        }
    }
}
