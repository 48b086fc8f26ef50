/*
 * Event data carrying whether the operating system is 64-bit.
 */
using System;

namespace Commands.Implementations.DataTransporters
{
    public class GetOSArchitectureData : EventArgs
    {
        public bool Is64BitOs { get; }

        public GetOSArchitectureData(bool is64BitOs) { Is64BitOs = is64BitOs; }
    }
}
