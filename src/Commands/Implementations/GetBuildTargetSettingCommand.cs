/*
 * Loads the BuildTargetSettings asset from Resources at "Settings/BuildTargetSettings" and reports
 * its IsB2B flag through OnSuccess as BuildTargetSettingData. If the asset cannot be found,
 * Resources.Load returns null and reading IsB2B throws. The exception is then logged and OnError
 * is raised with empty event data.
 */
using System;
using Resources = UnityEngine.Resources;
using Commands.Implementations.DataTransporters;
using Commands.Interfaces;
using Debug = UnityEngine.Debug;

namespace Commands.Implementations
{
    public class GetBuildTargetSettingCommand : ICommand
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute()
        {
            try
            {
                var settingsFile = Resources.Load<BuildTargetSettings>("Settings/BuildTargetSettings");
                OnSuccess?.Invoke(this, new BuildTargetSettingData(settingsFile.IsB2B));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                OnError?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
