// Stand-in of UnityEngine.Events: the delegates and the event type behind Button.onClick.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call)
        {
            _listeners += call;
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners -= call;
        }

        public void Invoke()
        {
            _listeners?.Invoke();
        }
    }
}
