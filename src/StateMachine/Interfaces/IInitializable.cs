/*
 * Lets a component receive the notifier it reports to.
 */
using Notifier.Interface;

namespace StateMachine.Interfaces
{
    public interface IInitializable
    {
        void Initialize(INotify notifier);
    }
}
