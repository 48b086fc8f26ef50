/*
 * Immutable set of paths and the server version that InstallApplicationCommand reads while
 * installing.
 */
namespace Commands.Implementations.DataTransporters
{
    public class InstallationOutputData
    {
        public string ArchitectureFolder { get; }
        public string DownloadedFileAddress { get; }
        public string SelectedInstallationFolder { get; }
        /// <summary>
        /// Version string that InstallApplicationCommand saves as the installed version once the
        /// archive has been extracted.
        /// </summary>
        public string ServerVersion { get; }
        public string TempFolder { get; }
        /// <summary>
        /// InstallApplicationCommand deletes SelectedInstallationFolder only when a file exists at
        /// this path, so a folder without it is left in place before unzipping.
        /// </summary>
        public string ExecutablePath { get; }

        public InstallationOutputData(string architectureFolder, string downloadedFileAddress, string selectedInstallationFolder,
                                      string serverVersion, string tempFolder, string executablePath)
        {
            ArchitectureFolder = architectureFolder;
            DownloadedFileAddress = downloadedFileAddress;
            SelectedInstallationFolder = selectedInstallationFolder;
            ServerVersion = serverVersion;
            TempFolder = tempFolder;
            ExecutablePath = executablePath;
        }
    }
}
