/*
 * Asks a server for a file's size with an HTTP HEAD request, so only headers are transferred, and
 * reports the Content-Length through OnSuccess as ContentLenghtInputData. Execute starts the
 * request without waiting, so the result arrives later through the events. Any failure, including
 * a non-success HTTP status, raises OnError with a generic retry message.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Commands.Interfaces;
using Data;

namespace Commands.Implementations
{
    public class GetRemoteFileSizeCommand : ICommand<string>
    {
        private InstallationDataModel _installationDataModel;
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute(string urlAddress) { GetSize(urlAddress); }

        private async Task<HttpWebResponse> GetSize(string url)
        {
            try
            {
                var request = WebRequest.Create(url);
                request.Method = "HEAD";
                using var response = (HttpWebResponse) await request.GetResponseAsync();
                // ContentLength is -1 when the server sends no Content-Length header, and that
                // value is passed on unchanged.
                var eventData = new ContentLenghtInputData(response.ContentLength);
                OnSuccess?.Invoke(this, eventData);
                return response;
            }
            catch (Exception)
            {
                OnError?.Invoke(this, new ErrorStateData("Ha surgido un error vuelve a iniciar el launcher"));
                return null;
            }
        }
    }
}
