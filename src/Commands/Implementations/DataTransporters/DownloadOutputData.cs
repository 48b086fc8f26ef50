/*
 * Immutable bundle handed to the download command: the source URL, the local path the file is
 * saved to, and the temp folder.
 */
namespace Commands.Implementations.DataTransporters
{
    public class DownloadOutputData
    {
        public string URLAddress { get; }
        public string FileAddress { get; }
        public string TempFolder { get; }

        public DownloadOutputData(string urlAddress, string fileAddress, string tempFolder)
        {
            URLAddress = urlAddress;
            FileAddress = fileAddress;
            TempFolder = tempFolder;
        }
    }
}
