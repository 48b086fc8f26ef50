namespace Definitions
{
    public enum TargetStatus
    {
        development,
        production,
        local
    }
}

namespace Commands
{
    /// <summary>
    /// Launcher-server URLs, on the host that Settings/HostPath chooses: "local" is the server on this machine.
    /// </summary>
    public static class Definitions
    {
        public static string HOST => RequestsController.GetHostStatus() == global::Definitions.TargetStatus.local
            ? "http://localhost:5080"
            : "https://api.launcher-service.example";

        public static string VERSION_DATA_B2C => HOST + "/api/version/b2c";
        public static string VERSION_DATA_B2B => HOST + "/api/version/b2b";
    }
}
