/*
 * Shared key and marker strings; NOT_SETTED is the value that CheckJalleviaInstallationCommand
 * treats as no folder chosen.
 */
namespace DefaultNamespace
{
    public static class Constants
    {
        public static string NOT_SETTED = "Not setted";
        public static string INSTALLATION_FOLDER_KEY = "Installation_Folder";
        public static string INSTALLED_VERSION = "Installed_version";
    }
}
