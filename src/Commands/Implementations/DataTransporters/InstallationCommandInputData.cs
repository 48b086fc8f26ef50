/*
 * Input for installation commands; only the chosen installation folder is stored and exposed
 * through IInstallationCommandInputData.
 */
using Commands.Implementations.DataTransporters.Interfaces;

namespace Commands.Implementations.DataTransporters
{
    public class InstallationCommandInputData : IInstallationCommandInputData
    {
        public string InstallationFolder { get; }

        public InstallationCommandInputData(string architectureFolder, string installationFolder)
        {
            InstallationFolder = installationFolder;
        }
    }
}
