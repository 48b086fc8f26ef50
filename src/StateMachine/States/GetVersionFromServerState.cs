/*
 * Fetches the latest version information from the server. The command is built with IsB2B, so
 * initialisation must already have set that flag when this state is constructed. On success,
 * SaveServerData picks the entry for the current platform and stores its version and download URL
 * on the data model. The flow then moves to the installation check with an info text. Errors go to
 * the general error state.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Interfaces;
    using Data;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class GetVersionFromServerState : AbstractBaseState
    {
        private ICommand _getLastVersionFromServerCommand;

        public GetVersionFromServerState(IDataModel installationDataModel) : base(installationDataModel)
        {
            // IsB2B is read at construction, not at Enter.
            _getLastVersionFromServerCommand = new GetLastVersionFromServerCommand(_installationDataModel.IsB2B);
        }

        public override void Enter()
        {
            _getLastVersionFromServerCommand.OnSuccess += LastVersionGettedFromServer;
            _getLastVersionFromServerCommand.OnError += ErrorGettingLastVersionFromServer;
            _getLastVersionFromServerCommand.Execute();
        }

        private void LastVersionGettedFromServer(object sender, EventArgs data)
        {
            _getLastVersionFromServerCommand.OnSuccess -= LastVersionGettedFromServer;
            _getLastVersionFromServerCommand.OnError -= ErrorGettingLastVersionFromServer;
            // The cast assumes the success arguments are ServerVersionData.
            SaveServerData((ServerVersionData)data);
            NextState(new CheckJalleviaInstallationState(_installationDataModel), new InfoTextData(Utils.TextConstants.CHECKING_INSTALLATIONS_INFO_TEXT));
        }

        private void SaveServerData(ServerVersionData serverVersionData)
        {
            // If the operating system family is neither Windows nor Linux, this freshly
            // constructed VersionData is what gets stored below.
            VersionData versionData = new VersionData();

            if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.Windows)
            {
                // Is64BitOS was set in InitializationState and picks the 64-bit or 32-bit Windows
                // entry.
                versionData = _installationDataModel.Is64BitOS ? serverVersionData.GetWindows64Data() : serverVersionData.GetWindows32Data();
            }
            else if(SystemInfo.operatingSystemFamily == OperatingSystemFamily.Linux)
            {
                versionData = serverVersionData.GetLinuxData();
            }

            _installationDataModel.ServerVersion = versionData.version;
            // The stored URL is what GetURLAddress later hands to the size and download commands.
            _installationDataModel.SetDownloadURL(versionData.url);
        }

        private void ErrorGettingLastVersionFromServer(object sender, EventArgs eventErrorArgs)
        {
            _getLastVersionFromServerCommand.OnSuccess -= LastVersionGettedFromServer;
            _getLastVersionFromServerCommand.OnError -= ErrorGettingLastVersionFromServer;
            NextState(new GeneralErroState(_installationDataModel), eventErrorArgs);
        }
    }
}
