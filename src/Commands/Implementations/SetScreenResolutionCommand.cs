/*
 * Switches the window to a fixed 1194 by 834 resolution in windowed mode (the false argument) and
 * always reports success.
 */
using System;
using Commands.Interfaces;
using UnityEngine;

namespace Commands.Implementations
{
    public class SetScreenResolutionCommand : ICommand
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute()
        {
            Screen.SetResolution(1194, 834, false);
            OnSuccess?.Invoke(this, EventArgs.Empty);
        }
    }
}
