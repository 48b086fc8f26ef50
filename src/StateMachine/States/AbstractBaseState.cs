/*
 * Base for launcher states: each holds the shared installation data model, does its work in Enter
 * and moves on through the state machine singleton.
 */
using System;

namespace StateMachine.States
{
	public abstract class AbstractBaseState
	{
		protected Data.IDataModel _installationDataModel;

		public AbstractBaseState(Data.IDataModel installationDataModel) {
			_installationDataModel = installationDataModel;
		}

		public abstract void Enter();

		protected void NextState(AbstractBaseState state, EventArgs eventArgs)
		{
			Implementations.JalleviaLauncherStateMachine.Instance.ChangeState(state, eventArgs);
		}
	}
}
