/*
 * Shared installation state read and written by the installation flow. It holds the OS and
 * environment flags, the selected and default installation folders, the server version and the
 * download URL. It also answers queries for file sizes, free space and the executable path.
 */
namespace Data
{
    public interface IDataModel
    {
        bool Is64BitOS { get; set; }
        bool IsDeepFreezeRunning { get; set; }
        bool IsFreshInstall { get; set; }
        bool IsB2B { get; set; }
        string TempFolder { get; set; }
        string ServerVersion { get; set; }
        string SelectedInstallationFolder { get;}
        string DefaultInstallationFolder { get; }
        void SetSelectedOption(string selectedOption);
        long GetAvailableSpaceOfSelectedDrive();
        string GetURLAddress();
        void SetDownloadLength(long responseContentLength);
        long GetRemoteFileLength();
        long GetEstimatedNeededSpace();
        void SetDownloadURL(string url);
        void SetDefaultInstallationPath();
        string GetDownloadedFileAddress();
        string GetArchitectureFolder();
        bool HasEnoughSpaceToInstall();
        string GetExecutablePath();
        string GetExecutableFullName();
    }
}
