/*
 * Looks through the installed Windows services. It raises OnSuccess with a CheckDeepFreezeData
 * whose flag is true if any service name contains DEEP_FREEZE_SERVICE_NAME, and false otherwise.
 * Only an exception from the lookup leads to OnError, carrying the exception message.
 */
using System;
using System.ServiceProcess;
using Commands.Interfaces;
using Data;

namespace Commands.Implementations
{
    public class CheckDeepFreezeCommand : ICommand
    {
        private const string DEEP_FREEZE_SERVICE_NAME = "DFServ";

        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute()
        {
            try
            {
                ServiceController[] windowsServices = ServiceController.GetServices();

                foreach (ServiceController windowsService in windowsServices)
                {
                    // Contains is a case-sensitive substring test, so a longer service name that
                    // includes the constant also counts; the loop stops at the first match.
                    if (windowsService.ServiceName.Contains(DEEP_FREEZE_SERVICE_NAME))
                    {
                        OnSuccess?.Invoke(this, new CheckDeepFreezeData(true));
                        return;
                    }
                }

                OnSuccess?.Invoke(this, new CheckDeepFreezeData(false));
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, new ErrorStateData(e.Message));
            }
        }
    }
}
