/*
 * Fetches the latest version data from the launcher server, choosing the B2B or B2C version URL
 * from the flag given at construction. Execute subscribes to the web request service and sends the
 * request. Whichever of RequestEnded or RequestError arrives removes both handlers, so a later
 * Execute starts with a single pair attached. Success is forwarded as ServerVersionData through
 * OnSuccess, and failure as ErrorStateData through OnError.
 */
using System;
using Data;
using DefaultNamespace;
using Services.Implementation;
using Services.Interface;

namespace Commands.Implementations
{
    public class GetLastVersionFromServerCommand : Interfaces.ICommand
    {
        private bool _isB2B;
        private WebRequestService<ServerVersionData> _webRequestService;

        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public GetLastVersionFromServerCommand(bool isB2B)
        {
            // One service instance lives as long as the command, so the handlers added in Execute
            // have to be removed in both completion paths.
            _webRequestService = new WebRequestService<ServerVersionData>();
            _isB2B = isB2B;
        }

        public void Execute()
        {
            _webRequestService.RequestEnded += WebRequestServiceOnRequestEnded;
            _webRequestService.RequestError += WebRequestServiceOnRequestError;

            var versionUrl = _isB2B ? Definitions.VERSION_DATA_B2B : Definitions.VERSION_DATA_B2C;
            _webRequestService.Send(versionUrl);
        }

        private void WebRequestServiceOnRequestEnded(object sender, ServerVersionData serverVersionData)
        {
            _webRequestService.RequestEnded -= WebRequestServiceOnRequestEnded;
            _webRequestService.RequestError -= WebRequestServiceOnRequestError;

            OnSuccess?.Invoke(sender, serverVersionData);
        }

        private void WebRequestServiceOnRequestError(object sender, ErrorStateData errorStateData)
        {
            _webRequestService.RequestEnded -= WebRequestServiceOnRequestEnded;
            _webRequestService.RequestError -= WebRequestServiceOnRequestError;

            OnError?.Invoke(this, errorStateData);
        }
    }
}
