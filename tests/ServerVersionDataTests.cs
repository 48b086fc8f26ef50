/*
 * Checks that ServerVersionData picks, for each architecture, the compatible entry with the
 * highest version. Each url holds its architecture and version, so the result names the pick.
 */
using System.Collections.Generic;
using Data;
using Xunit;

public class ServerVersionDataTests
{
    private static VersionData Build(string architecture, string version) =>
        new VersionData { architecture = architecture, version = version, url = architecture + " " + version };

    [Fact]
    public void EachArchitecture_GetsItsHighestVersionByNumber()
    {
        var data = new ServerVersionData
        {
            compatible_version = new List<VersionData>
            {
                Build("Windows 64", "1.9.0"), Build("Windows 64", "1.10.0"), Build("Windows 32", "1.10.0"),
                Build("Windows 32", "1.2.0"), Build("Debian", "2.0.0"), Build("Debian", "10.0.0")
            }
        };

        // 1.10.0 beats 1.9.0, and 10.0.0 beats 2.0.0. A text comparison would reverse both, so
        // versions must be compared by number.
        Assert.Equal("Windows 64 1.10.0", data.GetWindows64Data().url);
        Assert.Equal("Windows 32 1.10.0", data.GetWindows32Data().url);
        Assert.Equal("Debian 10.0.0", data.GetLinuxData().url);
    }
}
