/*
 * Sends a request to a URL and reports the typed result through RequestEnded, or an ErrorStateData
 * through RequestError. T must derive from EventArgs so it fits EventHandler<T>.
 */
using UnityEngine;
using System;
using Data;

namespace Services.Interface
{
    public interface IWebRequestService<T> where T : EventArgs
    {
        void Send(string url);
        event EventHandler<T> RequestEnded;
        event EventHandler<ErrorStateData> RequestError;
    }
}
