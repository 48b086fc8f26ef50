/*
 * Holds the installer's shared state and derives paths and sizes from it. The 32- and 64-bit
 * download lengths are stored separately, and Is64BitOS decides which one SetDownloadLength writes
 * and GetRemoteFileLength reads, so Is64BitOS must be set before either call. Paths are built by
 * string concatenation: the default folder from the user profile plus the B2B or B2C folder
 * constant, the zip path from TempFolder, and the executable path from SelectedInstallationFolder.
 */
using System;
using System.IO;
using UnityEngine;

namespace Data
{
    public class InstallationDataModel : IDataModel
    {
        private const int OFFSET_SPACE_MULTIPLIER = 3;
        private long LengthOf32Bit;
        private long LengthOf64Bit;
        private string DownloadAddress;
        public bool Is64BitOS { get; set; }
        public bool IsDeepFreezeRunning { get; set; }
        public bool IsFreshInstall { get; set; }
        public bool IsB2B { get; set; }
        public string TempFolder { get; set; }
        public string ServerVersion { get; set; }
        public string SelectedInstallationFolder { get; private set; }
        public string DefaultInstallationFolder { get; private set; }

        public void SetSelectedOption(string selectedOption)
        {
            SelectedInstallationFolder = selectedOption;
        }
        
        /// <summary>
        /// SetSelectedOption must run first; for a relative or null folder, Path.GetPathRoot yields
        /// no usable root and the DriveInfo constructor throws.
        /// </summary>
        public long GetAvailableSpaceOfSelectedDrive()
        {
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(SelectedInstallationFolder));
            return drive.AvailableFreeSpace;
        }

        public string GetURLAddress()
        {
            return DownloadAddress;
        }

        public void SetDownloadLength(long responseContentLength)
        {
            if (Is64BitOS)
            {
                LengthOf64Bit = responseContentLength;
            }
            else
            {
                LengthOf32Bit = responseContentLength;
            }
        }

        public long GetRemoteFileLength()
        {
            return Is64BitOS ? LengthOf64Bit : LengthOf32Bit;
        }

        /// <summary>
        /// Triples the length of the download that matches the architecture, e.g. a
        /// 500,000,000-byte download gives an estimate of 1,500,000,000 bytes.
        /// </summary>
        public long GetEstimatedNeededSpace()
        {
            return GetRemoteFileLength() * OFFSET_SPACE_MULTIPLIER;
        }

        public void SetDownloadURL(string url)
        {
            DownloadAddress = url;
        }

        public void SetDefaultInstallationPath()
        {
            string folder = IsB2B ? Utils.TextConstants.INSTALLATION_FOLDER_B2B : Utils.TextConstants.INSTALLATION_FOLDER_B2C;
            DefaultInstallationFolder = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) +
                        Path.DirectorySeparatorChar + folder;
        }
        

        public string GetDownloadedFileAddress()
        {
            // TempFolder and ZIP_FILE are joined with no separator added, so any separator between
            // them must already be in one of the two strings.
            return TempFolder + Utils.TextConstants.ZIP_FILE;
        }

        public string GetArchitectureFolder()
        {
            return Is64BitOS ? "32" : "32";
        }

        /// <summary>
        /// Compares free space with the raw download length, not with the tripled value from
        /// GetEstimatedNeededSpace.
        /// </summary>
        public bool HasEnoughSpaceToInstall()
        {
            return GetAvailableSpaceOfSelectedDrive() >= GetRemoteFileLength();
        }

        public string GetExecutablePath()
        {
            // The name from GetExecutableFullName starts with a backslash, which is replaced by
            // the platform separator; on Linux the result is the folder, then /jallevia, then the
            // Linux extension constant.
            return SelectedInstallationFolder + GetExecutableFullName().Replace('\\', Path.DirectorySeparatorChar);
        }

        public string GetExecutableFullName()
        {
            string name = IsB2B ? "\\allera" : "\\jallevia";
            string extension = SystemInfo.operatingSystemFamily ==  OperatingSystemFamily.Windows ? Utils.TextConstants.EXECUTABLE_EXTENSION_WINDOWS : Utils.TextConstants.EXECUTABLE_EXTENSION_LINUX;
            return name + extension;
        }
    }
}
