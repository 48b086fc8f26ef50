/*
 * Event arguments carrying a next state and the arguments to give it, so the receiver can later
 * move on to that state with those arguments.
 */
using System;
using StateMachine.States;

namespace DefaultNamespace
{
    public class DeepFreezeDetectedStateData : EventArgs
    {
        public AbstractBaseState NextState { get; }

        public EventArgs NextArgs { get; }

        public DeepFreezeDetectedStateData(AbstractBaseState nextState, EventArgs nextArgs)
        {
            NextState = nextState;
            NextArgs = nextArgs;
        }
    }
}
