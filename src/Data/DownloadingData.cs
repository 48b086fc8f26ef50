/*
 * Event arguments that hand a running UnityWebRequestAsyncOperation to listeners, which can then
 * read its progress or completion.
 */
using System;
using UnityEngine.Networking;

namespace Data
{
    public class DownloadingData : EventArgs
    {
        public UnityWebRequestAsyncOperation AsyncOperation { get;  }

        public DownloadingData(UnityWebRequestAsyncOperation asyncOperation)
        {
            AsyncOperation = asyncOperation;
        }
    }
}
