/*
 * Reports only the root mount "/" as a single drive instead of enumerating mounts.
 */
using System.IO;

namespace Commands.Implementations.DataTransporters.Interfaces
{
    public class GetDrivesInfoLinux : IDrivesInfo
    {
        public DriveInfo[] AllDrivesInfo => new[] {new DriveInfo(@"/")};
    }
}
