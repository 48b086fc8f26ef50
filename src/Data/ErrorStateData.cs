/*
 * Event arguments holding the text of an error, raised with OnError by several of the commands and
 * services.
 */
using System;

namespace Data
{
    public class ErrorStateData : EventArgs
    {
        public string ErrorText { get; }

        public ErrorStateData(string errorText)
        {
            ErrorText = errorText;
        }
    }
}
