/*
 * Event data carrying whether the build targets the B2B variant.
 */
using System;

namespace Commands.Implementations.DataTransporters
{
    public class BuildTargetSettingData : EventArgs
    {
        public bool IsB2B { get; }

        public BuildTargetSettingData(bool isB2B) { IsB2B = isB2B; }
    }
}
