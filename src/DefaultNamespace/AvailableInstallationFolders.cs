using System;

namespace DefaultNamespace
{
    public class AvailableInstallationFolders : EventArgs
    {
        public string Folder { get; }
        
        public bool IsB2BLauncer { get; }

        public AvailableInstallationFolders(string folder, bool isB2BLauncer)
        {
            Folder = folder;
            IsB2BLauncer = isB2BLauncer;
        }
    }
}
