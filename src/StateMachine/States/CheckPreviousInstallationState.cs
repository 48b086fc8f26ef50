/*
 * For an existing installation, decides whether to launch it, update it or fall back. Enter first
 * fetches the list of compatible versions. Its success handler then evaluates the installed
 * version, read from PlayerPrefs, and the server version that GetVersionFromServerState stored on
 * the data model. The evaluator answers through one of four events. Remote compatible goes to
 * drive selection for an update. Installed compatible launches the installed version. Remote
 * incompatible launches the outdated version. An error goes to the general error state. If the
 * version list cannot be fetched, the installed version is launched as well.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Interfaces;
    using Constants = DefaultNamespace.Constants;
    using DefaultNamespace;
    using Data;
    using Services.Implementation;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class CheckPreviousInstallationState : AbstractBaseState
    {
        /// <summary>
        /// Unlike the other commands, this evaluator has three distinct result events plus OnError,
        /// and all of them are subscribed before Execute.
        /// </summary>
        private IEvaluable _evaluateVersions;
        private readonly ICommand _checkCompatibleVersionsCommand;
        private string[] _compatibleVersions;
        private string _installedVersion;
        private string _serverVersion;

        public CheckPreviousInstallationState(IDataModel installationDataModel) : base(installationDataModel)
        {
            this._evaluateVersions = new EvaluateVersionsCommand();
            this._checkCompatibleVersionsCommand = new CheckCompatibleVersionsCommand();
        }

        public override void Enter()
        {
            this.GetCompatibleVersions();
        }

        private void GetCompatibleVersions()
        {
            this._checkCompatibleVersionsCommand.OnSuccess += this.CompatibleVersionsGetted;
            this._checkCompatibleVersionsCommand.OnError += this.ErrorGettingCompatibleVersions;
            this._checkCompatibleVersionsCommand.Execute();
        }

        private void CompatibleVersionsGetted(System.Object sender, EventArgs compatibleVersionsData)
        {
            this._checkCompatibleVersionsCommand.OnSuccess -= this.CompatibleVersionsGetted;
            this._checkCompatibleVersionsCommand.OnError -= this.ErrorGettingCompatibleVersions;
            // The cast assumes the success arguments are CompatibleVersionsData; the array is kept
            // on the state and handed to the evaluator.
            this._compatibleVersions = ((CompatibleVersionsData) compatibleVersionsData).Versions;
            EvaluateVersions(_compatibleVersions);
        }
        
        private void EvaluateVersions(string[] compatibleVersions)
        {
            this._installedVersion = this.GetInstalledVersion();
            // ServerVersion was filled by GetVersionFromServerState.SaveServerData earlier in the
            // flow.
            this._serverVersion = this._installationDataModel.ServerVersion;

            this._evaluateVersions.OnRemoteVersionCompatible += this.RemoteVersionIsCompatible;
            this._evaluateVersions.OnInstalledVersionCompatible += this.InstalledVersionIsCompatible;
            this._evaluateVersions.OnRemoteVersionIncompatible += this.RemoteVersionIsIncompatible;
            this._evaluateVersions.OnError += this.VersionsAreIncompatible;
            // Arguments go in this order: installed version, server version, compatible list.
            this._evaluateVersions.Execute(_installedVersion, _serverVersion, compatibleVersions);
        }

        private string GetInstalledVersion()
        {
            var playerPrefsPersistanceService = new PlayerPrefsPersistanceService();
            // Reads the value stored under INSTALLED_VERSION, with null given alongside the key.
            return playerPrefsPersistanceService.Get(new PersistanceInputData(Constants.INSTALLED_VERSION, null)).Value;
        }
        
        private void ErrorGettingCompatibleVersions(System.Object sender, EventArgs eventErrorArgs)
        {
            this._checkCompatibleVersionsCommand.OnSuccess -= this.CompatibleVersionsGetted;
            this._checkCompatibleVersionsCommand.OnError -= this.ErrorGettingCompatibleVersions;
            // Failing to get the list is not fatal: the installed version is launched with an info
            // text.
            this.NextState(new LaunchOutdatedVersionState(_installationDataModel), new InfoTextData(Utils.TextConstants.ERROR_GETTING_LATEST_VERSION_LAUNCH_OUTDATED_APP));
        }
        
        private void RemoteVersionIsIncompatible(System.Object sender, EventArgs eventErrorArgs)
        {
            this._evaluateVersions.OnRemoteVersionCompatible -= this.RemoteVersionIsCompatible;
            this._evaluateVersions.OnInstalledVersionCompatible -= this.InstalledVersionIsCompatible;
            this._evaluateVersions.OnRemoteVersionIncompatible -= this.RemoteVersionIsIncompatible;
            this._evaluateVersions.OnError -= this.VersionsAreIncompatible;
            // An incompatible remote version gets the same info text as a failed list fetch, and
            // the flow launches the installed version.
            this.NextState(new LaunchOutdatedVersionState(_installationDataModel), new InfoTextData(Utils.TextConstants.ERROR_GETTING_LATEST_VERSION_LAUNCH_OUTDATED_APP));
        }

        private void RemoteVersionIsCompatible(System.Object sender, EventArgs eventArgs)
        {
            this._evaluateVersions.OnRemoteVersionCompatible -= this.RemoteVersionIsCompatible;
            this._evaluateVersions.OnInstalledVersionCompatible -= this.InstalledVersionIsCompatible;
            this._evaluateVersions.OnError -= this.VersionsAreIncompatible;
            // IsFreshInstall was already set to false by CheckJalleviaInstallationState, so the
            // drive check that follows runs for an update.
            this.NextState(new GetAvailableDrivesState(_installationDataModel), eventArgs);
        }

        private void InstalledVersionIsCompatible(System.Object sender, EventArgs eventArgs)
        {
            this._evaluateVersions.OnRemoteVersionCompatible -= this.RemoteVersionIsCompatible;
            this._evaluateVersions.OnInstalledVersionCompatible -= this.InstalledVersionIsCompatible;
            this._evaluateVersions.OnError -= this.VersionsAreIncompatible;
            // IsB2B was set during initialisation and only picks which info text is shown.
            string infoText = _installationDataModel.IsB2B ? Utils.TextConstants.EXECUTING_JALLEVIA_INFO_TEXT_B2B : Utils.TextConstants.EXECUTING_JALLEVIA_INFO_TEXT_B2C;
            this.NextState(new LaunchJalleviaState(_installationDataModel), new InfoTextData(infoText));
        }

        private void VersionsAreIncompatible(System.Object sender, EventArgs eventErrorArgs)
        {
            this._evaluateVersions.OnRemoteVersionCompatible -= this.RemoteVersionIsCompatible;
            this._evaluateVersions.OnInstalledVersionCompatible -= this.InstalledVersionIsCompatible;
            this._evaluateVersions.OnError -= this.VersionsAreIncompatible;
            // The evaluator's error arguments are passed unchanged to the error state.
            this.NextState(new GeneralErroState(_installationDataModel), eventErrorArgs);
        }
    }
}
