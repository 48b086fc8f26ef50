/*
 * Event arguments that CheckJalleviaInstallationCommand sends with OnSuccess, holding the
 * validated installation folder path.
 */
using System;

namespace Commands.Implementations
{
    public class JalleviaInstallationData : EventArgs
    {

        public string InstallationFolder;

        public JalleviaInstallationData(string installationFolder)
        {
            InstallationFolder = installationFolder;
        }
    }
}
