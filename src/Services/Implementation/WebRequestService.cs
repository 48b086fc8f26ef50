/*
 * Generic GET helper that sends the URL through RequestsController. When the request finishes, it
 * raises RequestError with the request's error text if there is any. Otherwise it parses the body
 * with JsonUtility into T and raises RequestEnded with it. T is limited to EventArgs subtypes so
 * that the parsed object can serve directly as the event argument.
 */
using System;
using Data;
using Services.Interface;
using UnityEngine;

namespace Services.Implementation
{
    public class WebRequestService<T> : IWebRequestService<T> where T : EventArgs
    {
        public event EventHandler<T> RequestEnded;
        public event EventHandler<ErrorStateData> RequestError;

        public void Send(string url)
        {
            RequestsController.SendGetRequest(url,
                                              null,
                                              true,
                                              webRequest =>
                                              {
                                                  if (!string.IsNullOrEmpty(webRequest.error))
                                                  {
                                                      RequestError?.Invoke(this, new ErrorStateData(webRequest.error));
                                                      return;
                                                  }

                                                  T data = JsonUtility.FromJson<T>(webRequest.downloadHandler.text);
                                                  RequestEnded?.Invoke(this, data);
                                              });
        }
    }
}
