/*
 * Routes a request to one of two drive-feature events, chosen by the Execute argument. It never
 * raises OnSuccess or OnError itself, so listeners must subscribe to the fresh-install and update
 * events to get any result.
 */
using System;
using Commands.Interfaces;

namespace Commands.Implementations
{
    public class CheckHDDAvailablesCommand : IDriveFeatures, ICommand<bool>
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public event EventHandler OnGetDrivesFeaturesForFreshInstallation;
        public event EventHandler OnGetDrivesFeaturesForUpdateInstallation;

        public void Execute(bool isFreshInstall)
        {
            if (isFreshInstall)
            {
                OnGetDrivesFeaturesForFreshInstallation?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnGetDrivesFeaturesForUpdateInstallation?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
