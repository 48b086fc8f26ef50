/*
 * Waits four seconds, then moves to LaunchJalleviaState with the B2B or B2C launching text, chosen
 * from IsB2B in the data model. Enter is async void, so it returns at the await and the transition
 * happens later.
 */
using System.Threading.Tasks;
using Data;

namespace StateMachine.States
{
    public class LaunchOutdatedVersionState : AbstractBaseState
    {
        public LaunchOutdatedVersionState(IDataModel installationDataModel) : base(installationDataModel)
        {
        }

        public override async void Enter()
        {
            await Task.Delay(4000);
            string stringToShow = _installationDataModel.IsB2B ? Utils.TextConstants.EXECUTING_JALLEVIA_INFO_TEXT_B2B : Utils.TextConstants.EXECUTING_JALLEVIA_INFO_TEXT_B2C;
            NextState(new LaunchJalleviaState(_installationDataModel), new InfoTextData(stringToShow));
        }
    }
}
