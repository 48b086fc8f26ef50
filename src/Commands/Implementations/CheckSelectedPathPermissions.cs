/*
 * Checks whether a path can be written to by creating a randomly named file there. It raises
 * OnSuccess if the file can be created and OnError on any exception.
 */
using System;
using System.IO;
using Commands.Interfaces;

namespace Commands.Implementations
{
    public class CheckSelectedPathPermissions : ICommand<string>
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute(string path)
        {
            IsDirectoryWritable(path);
        }
        
        private void IsDirectoryWritable(string dirPath)
        {
            try
            {
                // If the path is not an existing directory, the probe goes into its parent, and a
                // path with no parent ends in OnError through the catch. The file is opened with a
                // 1-byte buffer and DeleteOnClose, so it is removed when the empty using block
                // disposes the stream.
                using (FileStream fs = File.Create(
                    Path.Combine(Directory.Exists(dirPath) ? dirPath : Directory.GetParent(dirPath).FullName, 
                                 Path.GetRandomFileName()), 
                        1, 
                        FileOptions.DeleteOnClose))
                {
                }

                OnSuccess?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception)
            {
                OnError?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
