using System;
using System.Collections.Generic;
using Definitions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Utils;
using Object = UnityEngine.Object;

/// <summary>
/// General purpose controller for web requests
/// </summary>
public static class RequestsController
{
	public delegate void UnityWebRequestDelegate(UnityWebRequest request);

	public static event UnityWebRequestDelegate OnNetWorkError;
	public static event UnityWebRequestDelegate OnHTTPError;
	public static event UnityWebRequestDelegate OnAnyError;

	public static string Token
	{
		get => _token;
		set => _token = value;
	}

	public static bool IsQueueMode
	{
		get => _isQueueMode;
		set => _isQueueMode = value;
	}

	/// <summary>
	/// Set on every send from the device's reachability flag, not from how the request turned out.
	/// </summary>
	public static bool WasInternetReachableLastRequest { get; private set; }

	private static UnityWebRequest _currentRequest = null;
	private static bool _isQueueMode = true;

	private static string _token = "YOUR_API_TOKEN";

	private static int _currentRequestTries = 0;
	private const int MAX_REQUEST_TRIES = 5;
	private const float DELAY_BETWEEN_RETRIES = 5f;
	/// <summary>
	/// In queue mode the head is the request in flight, and the next one is sent only after the
	/// head is dequeued.
	/// </summary>
	private static Queue<RequestData> _requestsQueue = new Queue<RequestData>();

	#region RequestDataStruct

	private struct RequestData
	{
		public UnityWebRequest request;
		public UnityAction<UnityWebRequest> callback;
		public bool useToken;
	}

	#endregion

	#region Public

	public static void SendPostRequest(string url, UploadHandler uploadHandler = null, bool useToken = true,
		UnityAction<UnityWebRequest> requestCallback = null)
	{
		SendRequest("POST", url, uploadHandler, useToken, requestCallback);
	}

	public static void SendPutRequest(string url, UploadHandler uploadHandler, bool useToken = true,
		UnityAction<UnityWebRequest> requestCallback = null)
	{
		SendRequest("PUT", url, uploadHandler, useToken, requestCallback);
	}

	public static void SendGetRequest(string url, UploadHandler uploadHandler = null, bool useToken = true,
		UnityAction<UnityWebRequest> requestCallback = null)
	{
		SendRequest("GET", url, uploadHandler, useToken, requestCallback);
	}

	public static void SendDeleteRequest(string url, UploadHandler uploadHandler = null, bool useToken = true,
		UnityAction<UnityWebRequest> requestCallback = null)
	{
		SendRequest("DELETE", url, uploadHandler, useToken, requestCallback);
	}

	/// <summary>
	/// Unknown values fall back to development, and a missing TextAsset makes .text throw.
	/// </summary>
	public static TargetStatus GetTextsStatus()
	{
		string environment = UnityEngine.Resources.Load<TextAsset>("Settings/TextsPath").text;

		switch (environment)
		{
			case "develop":
				return TargetStatus.development;
			case "production":
				return TargetStatus.production;
			default: return TargetStatus.development;
		}
	}

	/// <summary>
	/// Unknown values fall back to development.
	/// </summary>
	public static TargetStatus GetHostStatus()
	{
		string environment = UnityEngine.Resources.Load<TextAsset>("Settings/HostPath").text;

		switch (environment)
		{
			case "develop":
				return TargetStatus.development;
			case "production":
				return TargetStatus.production;
			case "local":
				return TargetStatus.local;
			default:
				return TargetStatus.development;
		}
	}

	#endregion

	#region Private

	/// <summary>
	/// Main method to generate the different kind of requests
	/// </summary>
	/// <param name="requestType">Request type string("GET", "POST", "PUT", "DELETE")</param>
	/// <param name="url">String containing the target URL</param>
	/// <param name="uploadHandler">Data to be sent the the server</param>
	/// <param name="requestCallback">Callback to send the response</param>
	private static void SendRequest(string requestType, string url, UploadHandler uploadHandler = null,
		bool useToken = true, UnityAction<UnityWebRequest> requestCallback = null)
	{
		CheckReachability();

		UnityWebRequest unityWebRequest = CreateRequest(requestType, url, useToken, uploadHandler);

		if (unityWebRequest == null)
		{
			// CreateRequest returns null for any method other than POST, PUT, GET or DELETE.
			throw new Exception("Unable to send a request that not match any method type ready");
		}

		RequestData requestData = new RequestData()
		{
			request = unityWebRequest,
			callback = requestCallback,
			useToken = useToken
		};

		if (_isQueueMode)
		{
			_requestsQueue.Enqueue(requestData);
			//only one item in queue -> the same was queued;
			if (_requestsQueue.Count == 1)
			{
				SendRequest(requestData);
			}
		}
		else
		{
			// Without queue mode, requests go out at once and can run in parallel.
			SendRequest(requestData);
		}
	}

	/// <summary>
	/// Sends a request with a data inside struct
	/// </summary>
	/// <param name="requestData">Info to send a request</param>
	private static void SendRequest(RequestData requestData, float delay = 0f)
	{
		UnityAction sendCallback = () =>
		{
			// The callback runs only when OnResponseIsReceived returns true, so not while a retry
			// is pending.
			requestData.request.SendWebRequest().completed += (async) =>
			{
				if (OnResponseIsReceived(requestData))
				{
					requestData.callback?.Invoke(requestData.request);
				}
			};
		};

		// A zero delay sends at once; otherwise a self-destroying DelayedTask object sends after
		// the given number of seconds.
		if (delay == 0)
		{
			sendCallback.Invoke();
		}
		else
		{
			DelayedTask task = new GameObject("Delayed-Request" + _currentRequest).AddComponent<DelayedTask>();
			
			task.DelayTime = delay;
			task.DelayedCallback = sendCallback;
			task.RunDelayedTask();
		}
	}

	/// <summary>
	/// Method to handle any kind of error happend with the request
	/// </summary>
	/// <param name="requestData">Info of the request whose response arrived</param>
	/// <returns></returns>
	private static bool OnResponseIsReceived(RequestData requestData)
	{
		UnityWebRequest request = requestData.request;
		// removeFromQueue controls the callback, and ignoreAnyErrorOnQueue controls whether the
		// queue advances.
		bool removeFromQueue = true;
		bool ignoreAnyErrorOnQueue = true;

		if (request.isHttpError || request.isNetworkError)
		{
			if (request.isHttpError)
			{
				OnHTTPError?.Invoke(request);
			}

			if (request.isNetworkError)
			{
				ignoreAnyErrorOnQueue = false;

				// The count starts at 0, so with MAX_REQUEST_TRIES 5 there are six attempts and
				// five 5-second waits before OnNetWorkError.
				if (_currentRequestTries >= MAX_REQUEST_TRIES)
				{
					OnNetWorkError?.Invoke(request);

					_currentRequestTries = 0;
					// All pending requests are dropped, and their callbacks never run.
					_requestsQueue.Clear();
				}
				else
				{
					// The failed request stays at the head, so the queue waits for its retries.
					removeFromQueue = false;

					RequestData retryRequest = new RequestData()
					{
						callback = requestData.callback,
						request = DuplicateRequest(request, requestData.useToken),
						useToken = requestData.useToken
					};

					_currentRequestTries++;

					Debug.Log("Retrying request: " + _currentRequestTries + "/" + MAX_REQUEST_TRIES);

					SendRequest(retryRequest, DELAY_BETWEEN_RETRIES);
				}
			}
		}
		else
		{
			// Any success resets the shared retry counter.
			_currentRequestTries = 0;
		}

		// Raised for every failed response, an HTTP or a network error.
		if (request.isHttpError || request.isNetworkError) OnAnyError?.Invoke(request);

		// HTTP errors still advance the queue, but network errors never do: a retry keeps the
		// head, and when retries run out the queue is already empty.
		if (ignoreAnyErrorOnQueue && _isQueueMode)
		{
			_requestsQueue.Dequeue();

			if (_requestsQueue.Count > 0)
			{
				SendRequest(_requestsQueue.Peek());
			}
		}

		return removeFromQueue;
	}

	/// <summary>
	/// Duplicates an unity web request
	/// </summary>
	/// <param name="request">Original unity web request</param>
	/// <returns>Duplicate</returns>
	private static UnityWebRequest DuplicateRequest(UnityWebRequest request, bool useToken = true)
	{
		UploadHandler uploadHandler = null;

		try
		{
			// Only a non-empty body is reused, and the same handler object goes to the new
			// request; if reading data throws, the retry has no body.
			uploadHandler = request.uploadHandler != null && request.uploadHandler.data != null &&
			                request.uploadHandler.data.Length > 0
				? request.uploadHandler
				: null;
		}
		catch
		{
		}

		return CreateRequest(request.method, request.url, useToken, uploadHandler);
	}

	/// <summary>
	/// Unity web request wrapper to generate request of any kind
	/// </summary>
	/// <param name="method">Type of request</param>
	/// <param name="url">Target URL</param>
	/// <param name="uploadHandler">Data to send on the request</param>
	/// <returns></returns>
	private static UnityWebRequest CreateRequest(string method, string url, bool useToken = true,
		UploadHandler uploadHandler = null)
	{
		UnityWebRequest request = null;

		switch (method)
		{
			case "POST":
				// The empty-string body is replaced by the supplied handler when there is one.
				request = UnityWebRequest.Post(url, string.Empty);

				if (uploadHandler != null)
					request.uploadHandler = uploadHandler;
				break;

			case "PUT":
				// PUT is given the handler's bytes rather than the handler itself.
				request = UnityWebRequest.Put(url, uploadHandler == null ? null : uploadHandler.data);
				break;

			case "GET":
				request = UnityWebRequest.Get(url);

				if (uploadHandler != null)
					request.uploadHandler = uploadHandler;
				break;

			case "DELETE":
				request = UnityWebRequest.Delete(url);
				if (uploadHandler != null)
					request.uploadHandler = uploadHandler;
				break;
		}

		// The token is read when the request is built, so a retry carries the current token value.
		if (useToken) request?.SetRequestHeader("Authorization", "Bearer " + _token);

		return request;
	}

	/// <summary>
	/// Signals if internet was reachable during last request
	/// </summary>
	private static void CheckReachability()
	{
		WasInternetReachableLastRequest = Application.internetReachability != NetworkReachability.NotReachable;
	}

	#endregion
}
