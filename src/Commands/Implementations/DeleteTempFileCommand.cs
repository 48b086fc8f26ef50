/*
 * Deletes the downloaded archive at the given path and reports the result through events.
 * OnSuccess fires when the file is gone, whether it was deleted now or was already absent. OnError
 * fires with a message if File.Delete throws.
 */
using System;
using System.IO;
using Commands.Interfaces;
using Data;

namespace Commands.Implementations
{
    public class DeleteTempFileCommand : ICommand<string>
    {
        private const string PERMISSIONS_ERROR = "Error de permisos";
        private const string ERROR_CREATING_FOLDER = "Error creando el directorio";
        private const string ERROR_DELETING_FILE = "Error borrando el archivo .zip";

        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute(string zipFilePath) { DeleteTempFile(zipFilePath); }

        private void DeleteTempFile(string zipFilePath)
        {
            // A missing file counts as success, so running the command twice, or after the archive
            // was already removed, raises no error.
            if (!File.Exists(zipFilePath))
            {
                OnSuccess?.Invoke(this, EventArgs.Empty);
                return;
            }

            try { File.Delete(zipFilePath); }
            catch (Exception) { OnError?.Invoke(this, new ErrorStateData(ERROR_DELETING_FILE)); return; }

            OnSuccess?.Invoke(this, EventArgs.Empty);
        }
    }
}
