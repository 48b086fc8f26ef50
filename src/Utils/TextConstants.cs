/*
 * User-facing messages, mostly in Spanish, plus the file names, folder names and URL the launcher
 * builds paths from. Separate B2C and B2B variants exist where the two builds differ.
 */
namespace Utils
{
    public static class TextConstants
    {
            public const string MAX_RETRIES_ERROR = "Contacta con un administrador para liberar espacio y vuelve a intentarlo";
            public const string EXECUTING_JALLEVIA_INFO_TEXT_B2C = "Iniciando Jallevia";
            public const string EXECUTING_JALLEVIA_INFO_TEXT_B2B = "Iniciando Allera";

            public const string NO_CONNECTION_ERROR_TEXT = "No hay conexión a internet";
            /// <summary>
            /// Two not-enough-space messages; the longer one on the next line also tells the user
            /// to remove Deepfreeze and free space.
            /// </summary>
            public const string NOT_ENOUGH_SPACE_ERROR = "No hay suficiente espacio en el disco";
            public const string NOT_ENOUGHT_SPACE_ERROR = "No tienes suficiente espacio en disco, quita el Deepfreeze si está instalado y libera espacio";
            public const string NO_HDD_ERROR_TEXT = "No hay discos duros disponibles";

            public const string ID_FOR_64_BIT = "64";
            public const string APPLICATION_URL_ADDRESS = "https://releases.launcher.example/1582014805/x64.zip";

            public const string ERROR_DOWNLOADING_FILE = "Error descargando el archivo";

            public const string PERMISSIONS_ERROR = "Error de permisos";

            /// <summary>
            /// Relative folder written with a Windows backslash, including a trailing one, so a
            /// file name can follow directly.
            /// </summary>
            public const string INSTALLATION_TEMPORAL_FOLDER = @"temp\";

            public const string INCOMPATIBLE_VERSION_ERROR = "Versión incompatible llama a Allera";

            public const string CHECKING_INSTALLATIONS_INFO_TEXT = "Comprobando versiones instaladas";

            /// <summary>
            /// The only message here written in English.
            /// </summary>
            public const string ERROR_GETTING_COMPATIBLE_VERSION = "Error getting compatible versions";

            public const string INFO_TEXT = "Comprobando conexión";

            public const string UNZIP_ERROR = "Error descomprimiendo el archivo";

            public const string DELETE_TEMP_FILE_ERROR = "Error borrando el archivo temporal";

            public const string DELETE_PREVIOUS_INSTALLATION_ERROR = "Error borrando la instalación anterior";

            public const string INSTALLATION_FOLDER_B2C = "Jallevia";
            public const string INSTALLATION_FOLDER_B2B = "Allera";
            public const string ZIP_FILE = "jallevia.zip";
            /// <summary>
            /// Executable names start with a backslash so they can follow a folder path directly;
            /// one of the extension constants below completes them, as in EXECUTABLE_NAME_B2B
            /// followed by EXECUTABLE_EXTENSION_WINDOWS.
            /// </summary>
            public const string EXECUTABLE_NAME_B2C = @"\bmath";
            public const string EXECUTABLE_NAME_B2B = @"\innovamat";
            public const string EXECUTABLE_EXTENSION_WINDOWS = ".exe";
            /// <summary>
            /// Suffix Unity gives 64-bit Linux player builds.
            /// </summary>
            public const string EXECUTABLE_EXTENSION_LINUX = ".x86_64";

            public const string CHECKING_REQUIREMENTS_INFO_TEXT = "Comprobando requisitos";

            /// <summary>
            /// These two messages announce a fallback to running the already installed version: one
            /// for when the latest version could not be checked, one for when there is no space for
            /// the update.
            /// </summary>
            public const string ERROR_GETTING_LATEST_VERSION_LAUNCH_OUTDATED_APP = "No se ha podido comprobar la última versión de la aplicación, se va a ejecutar la versión instalada...";
            public const string NOT_ENOUGH_SPACE_FOR_UPDATE_LAUNCH_OUTDATED_APP = "No se dispone de espacio suficiente para hacer la actualización, se va a ejecutar la versión instalada...";
            public const string NEW_VERSION_DOWNLOADING = "Se está descargando una nueva versión de jallevia";
    }
}
