/*
 * The first state of the launcher, running setup commands in a fixed sequence, each started from
 * the previous one's success handler. The order is: set the screen resolution, read the OS
 * architecture into Is64BitOS, read the build target into IsB2B, and, only in a Windows player,
 * check for deep freeze into IsDeepFreezeRunning. It then moves to the connection check with the
 * initial info text. A failed build-target read or deep-freeze check goes to the general error
 * state. The flags set here are read by later states, for example when the Windows download entry
 * is chosen and when the B2B texts are picked.
 */
namespace StateMachine.States
{
    using System;
    using Commands.Implementations;
    using Commands.Implementations.DataTransporters;
    using Commands.Interfaces;
    using DefaultNamespace;
    using Data;
    using UnityEngine;
    using ICommand = Commands.Interfaces.ICommand;

    public class InitializationState : AbstractBaseState
    {
        private readonly ICommand _getOsArchitecture;
        private readonly ICommand _getBuildTargetSettingCommand;
        private readonly ICommand _setScreenResolutionCommand;
        private readonly ICommand _checkDeepFreezeCommand;

        public InitializationState(IDataModel installationDataModel) : base(installationDataModel)
        {
            // The architecture command reads the environment through this adapter instead of
            // directly.
            IEnvironmentDataAccess environment = new EnvironmentAdapter();
            _getOsArchitecture = new GetOsArchitectureCommand(environment);
            _getBuildTargetSettingCommand = new GetBuildTargetSettingCommand();
            _setScreenResolutionCommand = new SetScreenResolutionCommand();
            _checkDeepFreezeCommand = new CheckDeepFreezeCommand();
        }

        public override void Enter()
        {
            _setScreenResolutionCommand.OnSuccess += SetScreenResolutionCommandSuccess;
            _setScreenResolutionCommand.Execute();
        }

        private void SetScreenResolutionCommandSuccess(object sender, EventArgs e)
        {
            _setScreenResolutionCommand.OnSuccess -= SetScreenResolutionCommandSuccess;
            _getOsArchitecture.OnSuccess += ArchitectureGetted;
            _getOsArchitecture.Execute();
        }

        private void ArchitectureGetted(System.Object sender, EventArgs eventArgs)
        {
            _getOsArchitecture.OnSuccess -= ArchitectureGetted;
            GetOSArchitectureData getOsArchitectureData = (GetOSArchitectureData) eventArgs;
            _installationDataModel.Is64BitOS = getOsArchitectureData.Is64BitOs;
            _getBuildTargetSettingCommand.OnSuccess += GetBuildTargetSettingCommandSuccess;
            _getBuildTargetSettingCommand.OnError += GetBuildTargetSettingCommandError;
            _getBuildTargetSettingCommand.Execute();
        }

        private void GetBuildTargetSettingCommandError(object sender, EventArgs e)
        {
            _getBuildTargetSettingCommand.OnSuccess -= GetBuildTargetSettingCommandSuccess;
            _getBuildTargetSettingCommand.OnError -= GetBuildTargetSettingCommandError;
            // A fixed error text is sent rather than the command's arguments.
            NextState(new GeneralErroState(_installationDataModel), new ErrorStateData("Ha surgido un error vuelve a iniciar el launcher"));
        }

        private void GetBuildTargetSettingCommandSuccess(object sender, EventArgs eventArgs)
        {
            _getBuildTargetSettingCommand.OnSuccess -= GetBuildTargetSettingCommandSuccess;
            _getBuildTargetSettingCommand.OnError -= GetBuildTargetSettingCommandError;
            BuildTargetSettingData buildTargetSettingData = (BuildTargetSettingData) eventArgs;
            _installationDataModel.IsB2B = buildTargetSettingData.IsB2B;

            // This tests Application.platform, so a Windows editor session skips the deep-freeze
            // check, whereas other states test the operating system family.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                _checkDeepFreezeCommand.OnSuccess += CheckDeepFreezeCommandOnSuccess;
                _checkDeepFreezeCommand.OnError += CheckDeepFreezeCommandOnError;
                _checkDeepFreezeCommand.Execute();
            }
            else
            {
                NextState(new CheckConnectionState(_installationDataModel), new InfoTextData(Utils.TextConstants.INFO_TEXT));
            }
        }

        private void CheckDeepFreezeCommandOnError(object sender, EventArgs e)
        {
            _checkDeepFreezeCommand.OnSuccess -= CheckDeepFreezeCommandOnSuccess;
            _checkDeepFreezeCommand.OnError -= CheckDeepFreezeCommandOnError;
            // Casts the error arguments to ErrorStateData, writes their text to the Unity console
            // and then passes the same arguments to the error state.
            Debug.LogError(((ErrorStateData)e).ErrorText);
            NextState(new GeneralErroState(_installationDataModel), e);
        }

        private void CheckDeepFreezeCommandOnSuccess(object sender, EventArgs e)
        {
            _checkDeepFreezeCommand.OnSuccess -= CheckDeepFreezeCommandOnSuccess;
            _checkDeepFreezeCommand.OnError -= CheckDeepFreezeCommandOnError;
            CheckDeepFreezeData deepFreezeData = (CheckDeepFreezeData) e;
            // Later states read IsDeepFreezeRunning to decide whether to insert the deep-freeze
            // pause.
            _installationDataModel.IsDeepFreezeRunning = deepFreezeData.IsDeepFreezeRunning;
            NextState(new CheckConnectionState(_installationDataModel), new InfoTextData(Utils.TextConstants.INFO_TEXT));
        }
    }
}
