/*
 * Holds the flow at a pause until the view reports that the user has continued. Enter only
 * subscribes to OnDeepFreezeViewContinue on the state machine singleton. When that event fires,
 * the handler detaches itself and moves to the next state and arguments the caller stored in the
 * data object. The deferred state is therefore constructed before the pause but entered only
 * afterwards.
 */
namespace StateMachine.States
{
    using System;
    using Data;
    using DefaultNamespace;
    using StateMachine.Implementations;
    using StateMachine.States;

    public class DeepFreezeDetectedState : AbstractBaseState
    {
        /// <summary>
        /// Carries the state to enter and the arguments to give it once the user continues; it is
        /// set once in the constructor.
        /// </summary>
        private DeepFreezeDetectedStateData _deepFreezeDetectedStateData;
        public DeepFreezeDetectedState(IDataModel installationDataModel, DeepFreezeDetectedStateData deepFreezeDetectedStateData) : base(installationDataModel)
        {
            _deepFreezeDetectedStateData = deepFreezeDetectedStateData;
        }

        public override void Enter()
        {
            JalleviaLauncherStateMachine.Instance.OnDeepFreezeViewContinue += OnDeepFreezeViewContinue;
        }

        private void OnDeepFreezeViewContinue(object sender, EventArgs e)
        {
            // Detaching first means a later raise of the singleton's event cannot move the machine
            // again from this finished state.
            JalleviaLauncherStateMachine.Instance.OnDeepFreezeViewContinue -= OnDeepFreezeViewContinue;
            NextState(_deepFreezeDetectedStateData.NextState, _deepFreezeDetectedStateData.NextArgs);
        }
    }
}
