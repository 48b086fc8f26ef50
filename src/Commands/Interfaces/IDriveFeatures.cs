/*
 * Drive-query command taking a bool, with separate events for fresh and update installations.
 */
using System;

namespace Commands.Interfaces
{
    public interface IDriveFeatures : ICommand<bool>
    {
        event EventHandler OnGetDrivesFeaturesForFreshInstallation;
        event EventHandler OnGetDrivesFeaturesForUpdateInstallation;
    }
}
