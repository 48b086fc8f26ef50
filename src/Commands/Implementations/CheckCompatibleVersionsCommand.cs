/*
 * Wraps a GetVersionsService request as a command. Execute creates a fresh service, subscribes to
 * its two outcome events and starts the request. Whichever handler fires first detaches both
 * handlers, then re-raises the service's sender and arguments through this command's own OnSuccess
 * or OnError.
 */
using System;
using Commands.Interfaces;
using Services.Implementation;

namespace Commands.Implementations
{
    public class CheckCompatibleVersionsCommand : ICommand
    {
        private string _installedVersion;
        private GetVersionsService _getVersionsService;

        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute()
        {
            GetCompatibleVersions();
        }

        /// <summary>
        /// A new service is created on every call, and it is stored in _getVersionsService so that
        /// the callbacks can unsubscribe from that same instance.
        /// </summary>
        private void GetCompatibleVersions()
        {
            _getVersionsService = new GetVersionsService();
            _getVersionsService.OnSuccess += CompatibleVersionsGetted;
            _getVersionsService.OnError += ErrorGettingCompatibleVersions;
            _getVersionsService.GetCompatibleVersions();
        }

        private void CompatibleVersionsGetted(object sender, EventArgs compatibleVersionsData)
        {
            _getVersionsService.OnSuccess -= CompatibleVersionsGetted;
            _getVersionsService.OnError -= ErrorGettingCompatibleVersions;
            OnSuccess?.Invoke(sender, compatibleVersionsData);
        }
        
        private void ErrorGettingCompatibleVersions(object sender, EventArgs e)
        {
            _getVersionsService.OnSuccess -= CompatibleVersionsGetted;
            _getVersionsService.OnError -= ErrorGettingCompatibleVersions;
            OnError?.Invoke(sender, e);
        }
    }
}
