/*
 * Event arguments carrying the boolean result of CheckDeepFreezeCommand, set in the constructor
 * and read-only afterwards.
 */
using System;

namespace Commands.Implementations
{
    public class CheckDeepFreezeData : EventArgs
    {
        public bool IsDeepFreezeRunning { get;}
        
        public CheckDeepFreezeData(bool isDeepFreezeRunning)
        {
            IsDeepFreezeRunning = isDeepFreezeRunning;
        }
    }
}
