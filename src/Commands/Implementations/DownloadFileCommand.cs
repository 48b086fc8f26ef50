/*
 * Downloads a file from a URL to a local path asynchronously with WebClient, forwarding progress
 * through OnDownloadingActive as ProgressBarEventData. Execute returns as soon as the download is
 * queued, and the final result arrives later through DownloadCompleted, which raises OnSuccess or
 * OnError. Errors thrown while starting the download are reported at once through OnError, with a
 * separate message for permission failures.
 */
using System;
using System.ComponentModel;
using System.Net;
using Commands.Implementations.DataTransporters;
using Commands.Interfaces;
using Data;

namespace Commands.Implementations
{
    public class DownloadFileCommand : IDownloadCommand
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;
        public event EventHandler OnDownloadingActive;

        public void Execute(DownloadOutputData downloadOutputData) { Download(downloadOutputData); }

        private void Download(DownloadOutputData downloadOutputData)
        {
            try
            {
                var request = WebRequest.Create(downloadOutputData.URLAddress);
                request.Method = "GET";
                var client = new WebClient();
                client.DownloadProgressChanged += Progressbar;

                client.DownloadFileCompleted += DownloadCompleted;
                // DownloadFileAsync returns immediately, so the catch blocks below only see
                // failures raised while starting, such as a malformed URL; network or disk
                // failures arrive in DownloadCompleted instead.
                client.DownloadFileAsync(new Uri(downloadOutputData.URLAddress), downloadOutputData.FileAddress);
            }
            catch (UnauthorizedAccessException) { OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.PERMISSIONS_ERROR)); }
            catch (Exception) { OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.ERROR_DOWNLOADING_FILE)); }
        }

        private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient) sender).Dispose();
            // A cancelled download is treated like a failed one, so OnSuccess fires only for a
            // download that completed without error.
            if (e.Error != null || e.Cancelled) OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.ERROR_DOWNLOADING_FILE));
            else OnSuccess?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// ProgressPercentage runs from 0 to 100; for example, 5 MB received of 20 MB gives 25.
        /// </summary>
        private void Progressbar(object sender, DownloadProgressChangedEventArgs progress) { OnDownloadingActive?.Invoke(this, new ProgressBarEventData(progress.ProgressPercentage)); }
    }
}
