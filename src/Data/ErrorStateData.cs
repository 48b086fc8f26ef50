using System;

namespace Data
{
    public class ErrorStateData : EventArgs
    {
        public string _errorText { get; }

        public ErrorStateData(string errorText)
        {
            _errorText = errorText;
        }
    }
}
