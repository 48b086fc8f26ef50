/*
 * Tests network reachability by opening a read stream to a fixed remote address after a two-second
 * wait. It raises OnSuccess when the stream opens and retries on any exception. After the third
 * failed attempt it raises OnError with ErrorStateData carrying the no-connection text.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Commands.Interfaces;
using Data;

namespace Commands.Implementations
{
    public class CheckConnectionCommand : ICommand
    {
        private int _retryCount;
        
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        public void Execute()
        {
            CheckConnection();
        }

        private async void CheckConnection()
        {
            await Task.Delay(2000);

            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com/"))
                {
                    OnSuccess?.Invoke(this, EventArgs.Empty);
                }
            }
            catch
            {
                Retry();
            }
        }

        /// <summary>
        /// _retryCount is incremented before the test, so failures 1 and 2 start another attempt
        /// and failure 3 reports the error: three attempts in all, each preceded by the 2000 ms
        /// delay.
        /// </summary>
        private void Retry()
        {
            _retryCount++;
            
            if (_retryCount < 3)
            {
                CheckConnection();
                return;
            }
            
            OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.NO_CONNECTION_ERROR_TEXT));
        }
    }
}
