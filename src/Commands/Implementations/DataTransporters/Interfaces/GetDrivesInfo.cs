/*
 * Lists every drive the runtime reports, re-queried through DriveInfo.GetDrives on each property
 * read.
 */
using System.IO;

namespace Commands.Implementations.DataTransporters.Interfaces
{
    public class GetDrivesInfo : IDrivesInfo
    {
        public DriveInfo[] AllDrivesInfo => DriveInfo.GetDrives();
    }
}
