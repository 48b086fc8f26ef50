/*
 * Decides from the installed version, the server version and the list of compatible versions
 * whether to update, keep the installed build or stop. Versions are compared as exact strings, so
 * any difference, including a server version older than the installed one, counts as a new
 * version. Each path ends in one of OnRemoteVersionCompatible, OnRemoteVersionIncompatible,
 * OnInstalledVersionCompatible or OnError.
 */
using System;
using System.Linq;
using Data;

namespace Commands.Implementations
{
    public class EvaluateVersionsCommand : Interfaces.IEvaluable
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;
        public event EventHandler OnRemoteVersionCompatible;
        public event EventHandler OnRemoteVersionIncompatible;
        public event EventHandler OnInstalledVersionCompatible;

        public void Execute(string installedVersion, string serverVersion, string[] compatibleVersions)
        {
            UpdateApplicationIfNeeded(installedVersion, serverVersion, compatibleVersions);
        }

        private void UpdateApplicationIfNeeded(string installedVersion, string serverVersion, string[] compatibleVersions)
        {
            // For example, installed "1.2" and server "1.3" with compatible ["1.3"] comes here and
            // raises OnRemoteVersionCompatible; with compatible ["1.2"] it raises
            // OnRemoteVersionIncompatible instead.
            if (ServerHasNewVersion(installedVersion, serverVersion))
            {
                EvaluateNewVersion(compatibleVersions, serverVersion);
                return;
            }

            // This is reached only when the two versions are equal, so checking serverVersion is
            // the same as checking the installed one; both "1.2" with compatible ["1.2"] raises
            // OnInstalledVersionCompatible, while an empty list raises OnError.
            if (InstalledVersionIsCompatible(compatibleVersions, serverVersion))
            {
                OnInstalledVersionCompatible?.Invoke(this, EventArgs.Empty);
                return;
            }

            OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.INCOMPATIBLE_VERSION_ERROR));
        }

        private void EvaluateNewVersion(string[] compatibleVersions, string serverVersion)
        {
            if (RemoteVersionIsCompatible(compatibleVersions, serverVersion))
            {
                OnRemoteVersionCompatible?.Invoke(this, EventArgs.Empty);
                return;
            }

            OnRemoteVersionIncompatible?.Invoke(this, EventArgs.Empty);
        }

        private bool ServerHasNewVersion(string installedVersion, string serverVersion) { return installedVersion != serverVersion; }

        private bool RemoteVersionIsCompatible(string[] compatibleVersions, string serverVersion)
        {
            // Enumerable.Contains uses ordinal string equality, so "1.2" does not match "1.2.0"; a
            // null compatibleVersions array throws ArgumentNullException out of Execute.
            if (compatibleVersions.Contains(serverVersion)) return true;

            return false;
        }

        private bool InstalledVersionIsCompatible(string[] compatibleVersions, string installedVersion)
        {
            if (compatibleVersions.Contains(installedVersion)) return true;

            return false;
        }
    }
}
