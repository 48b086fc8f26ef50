/*
 * Reads from the injected environment adapter whether the OS is 64-bit and reports it through
 * OnSuccess as GetOSArchitectureData; no path raises OnError. The adapter is read on each Execute,
 * not cached.
 */
using System;
using Commands.Interfaces;
using Commands.Implementations.DataTransporters;

namespace Commands.Implementations
{
    public class GetOsArchitectureCommand : ICommand
    {
        private readonly IEnvironmentDataAccess _environmentAdapter;

        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public GetOsArchitectureCommand(IEnvironmentDataAccess environmentAdapter)
        {
            _environmentAdapter = environmentAdapter;
        }

        public void Execute() { SetOSArchitecture(); }

        private void SetOSArchitecture()
        {
            var eventData = new GetOSArchitectureData(_environmentAdapter.Is64BitsOS);
            OnSuccess?.Invoke(this, eventData);
        }
    }
}
