/*
 * A terminal state: entering it starts no command and registers no handler, so the flow stops
 * here.
 */
using StateMachine.States;

namespace StateMachine.States
{
    using Data;

    public class GeneralErroState : AbstractBaseState
    {
        public override void Enter()
        {
        }

        public GeneralErroState(IDataModel installationDataModel) : base(installationDataModel)
        {
        }
    }
}
