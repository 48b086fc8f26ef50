/*
 * Moves the machine to a given state, passing event data along.
 */
using System;
using StateMachine.States;

namespace StateMachine.Interfaces
{
    public interface IStateMachine
    {
        void ChangeState(AbstractBaseState state, EventArgs eventArgs);
    }
}
