/*
 * Runs one connection check when the state is entered. Success moves to GetVersionFromServerState
 * with empty arguments. Failure moves to the general error state with the command's error
 * arguments. Both handlers detach both subscriptions first, so a later raise of the command's
 * events does not reach this finished state.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Interfaces;
    using Data;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class CheckConnectionState : AbstractBaseState
    {
        /// <summary>
        /// Each instance of this state gets its own command, created in the constructor and fixed
        /// for its lifetime.
        /// </summary>
        private readonly ICommand _checkConnectionCommand;

        public CheckConnectionState(IDataModel installationDataModel) : base(installationDataModel)
        {
            this._checkConnectionCommand = new CheckConnectionCommand();
        }

        public override void Enter()
        {
            this._checkConnectionCommand.OnSuccess += this.ConnectionSuccess;
            this._checkConnectionCommand.OnError += this.ConnectionError;
            this._checkConnectionCommand.Execute();
        }

        private void ConnectionError(System.Object sender, EventArgs eventErrorArgs)
        {
            this._checkConnectionCommand.OnSuccess -= this.ConnectionSuccess;
            this._checkConnectionCommand.OnError -= this.ConnectionError;
            this.NextState(new GeneralErroState(_installationDataModel), eventErrorArgs);
        }

        private void ConnectionSuccess(System.Object sender, EventArgs eventArgs)
        {
            this._checkConnectionCommand.OnSuccess -= this.ConnectionSuccess;
            this._checkConnectionCommand.OnError -= this.ConnectionError;
            this.NextState(new GetVersionFromServerState(_installationDataModel), EventArgs.Empty);
        }
    }
}
