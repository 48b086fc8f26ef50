/*
 * Source of drive information, so drive enumeration can be swapped per platform.
 */
using System.IO;

namespace Commands.Implementations.DataTransporters.Interfaces
{
    public interface IDrivesInfo
    {
        DriveInfo[] AllDrivesInfo { get; }
    }
}
