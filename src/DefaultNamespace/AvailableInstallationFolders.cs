/*
 * Event arguments pairing a folder path with a flag that says whether it belongs to the B2B
 * launcher.
 */
using System;

namespace DefaultNamespace
{
    public class AvailableInstallationFolders : EventArgs
    {
        public string Folder { get; }
        
        public bool IsB2BLauncher { get; }

        public AvailableInstallationFolders(string folder, bool isB2BLauncher)
        {
            Folder = folder;
            IsB2BLauncher = isB2BLauncher;
        }
    }
}
