/*
 * Exercises RequestsController's static request API against a local HttpListener on port 5091. For
 * every request the listener records the Authorization header and tracks how many requests
 * overlap. Both tests step the player to let requests proceed, and they unhook the static events
 * afterwards so later tests are not affected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Definitions;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// The general-purpose request API, against a small HTTP server of the test's own that records what it gets.
/// </summary>
public class RequestsControllerTests
{
    private const string Url = "http://localhost:5091/";
    /// <summary>
    /// This list also serves as the lock for the two counters below, so the header record and the
    /// count update together.
    /// </summary>
    private readonly List<string> _authorizations = new List<string>();
    private int _inFlight;
    private int _mostInFlight;

    /// <summary>
    /// Each request is served on its own task and held for 100 ms. Any two requests sent together
    /// therefore overlap, which raises _mostInFlight above 1. The path /missing answers 404 and
    /// every other path answers 200.
    /// </summary>
    private HttpListener Listen()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                _ = Task.Run(() =>
                {
                    lock (_authorizations)
                    {
                        _authorizations.Add(context.Request.Headers["Authorization"]);
                        _mostInFlight = Math.Max(_mostInFlight, ++_inFlight);
                    }

                    Thread.Sleep(100);
                    lock (_authorizations) _inFlight--;
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
                    context.Response.Close();
                });
            }
        });
        return listener;
    }

    /// <summary>
    /// In queue mode three requests using different methods must complete in the order sent, and
    /// never more than one at a time. Only the first asked for the token, so only it carries
    /// "Bearer secret". The 404 on /missing raises both the HTTP-error and any-error events, and
    /// the queue still goes on to the last request.
    /// </summary>
    [Fact]
    public void QueueMode_SendsOneAtATimeInOrder_WithTheTokenWhenAsked_AndGoesOnAfterAnHttpError()
    {
        Player.Begin();
        using HttpListener listener = Listen();
        var answered = new List<string>();
        var httpErrors = new List<string>();
        var anyErrors = new List<string>();
        RequestsController.UnityWebRequestDelegate onHttpError = request => httpErrors.Add(request.url);
        RequestsController.UnityWebRequestDelegate onAnyError = request => anyErrors.Add(request.url);
        RequestsController.OnHTTPError += onHttpError;
        RequestsController.OnAnyError += onAnyError;
        try
        {
            RequestsController.IsQueueMode = true;
            RequestsController.Token = "secret";
            RequestsController.SendGetRequest(Url + "first", null, true, request => answered.Add(request.url));
            RequestsController.SendPostRequest(Url + "missing", null, false, request => answered.Add(request.url));
            RequestsController.SendDeleteRequest(Url + "last", null, false, request => answered.Add(request.url));

            for (int frame = 0; frame < 1000 && answered.Count < 3; frame++)
            {
                Player.Step();
                Thread.Sleep(5);
            }

            Assert.Equal(new[] { Url + "first", Url + "missing", Url + "last" }, answered);
            Assert.Equal(new[] { "Bearer secret", null, null }, _authorizations);
            Assert.Equal(1, _mostInFlight);
            Assert.Equal(new[] { Url + "missing" }, httpErrors);
            Assert.Equal(new[] { Url + "missing" }, anyErrors);
            Assert.Equal(TargetStatus.local, RequestsController.GetHostStatus());
            Assert.Equal(TargetStatus.production, RequestsController.GetTextsStatus());
        }
        finally
        {
            RequestsController.OnHTTPError -= onHttpError;
            RequestsController.OnAnyError -= onAnyError;
        }
    }

    /// <summary>
    /// In queue mode the request to port 5079 fails. The test expects five logged retries, one
    /// network-error event and a dropped queue, so the request to the listener's address is never
    /// answered. Outside queue mode both requests are sent: the listener answers first, then the
    /// failed request is answered after its retries.
    /// </summary>
    [Fact]
    public void NetworkError_IsRetriedFiveTimesThenRaisedAndTheQueueDropped_AndOutsideQueueModeTheFailedRequestIsRetried()
    {
        Player.Begin();
        var log = new StringWriter();
        TextWriter error = Console.Error;
        Console.SetError(log);
        var networkErrors = new List<UnityWebRequest>();
        var answered = new List<UnityWebRequest>();
        RequestsController.UnityWebRequestDelegate onNetworkError = request => networkErrors.Add(request);
        RequestsController.OnNetWorkError += onNetworkError;
        try
        {
            RequestsController.IsQueueMode = true;
            RequestsController.SendGetRequest("http://localhost:5079/", null, false, answered.Add);
            RequestsController.SendGetRequest(Url, null, false, answered.Add);

            for (int frame = 0; frame < 4000 && networkErrors.Count == 0; frame++)
            {
                Player.Step();
                Thread.Sleep(10);
            }

            // The extra frames give any request left in the queue a chance to be answered, which
            // the single answer below rules out.
            for (int frame = 0; frame < 20; frame++) Player.Step();

            Assert.Single(networkErrors);
            Assert.Single(answered);
            Assert.True(answered[0].isNetworkError);
            Assert.Contains("Retrying request: 5/5", log.ToString());

            using HttpListener listener = Listen();
            RequestsController.IsQueueMode = false;
            answered.Clear();
            RequestsController.SendGetRequest("http://localhost:5079/", null, false, answered.Add);
            RequestsController.SendGetRequest(Url, null, false, answered.Add);
            for (int frame = 0; frame < 4000 && networkErrors.Count < 2; frame++)
            {
                Player.Step();
                Thread.Sleep(10);
            }

            Assert.Equal(2, networkErrors.Count);
            Assert.Equal(new[] { Url, "http://localhost:5079/" }, answered.ConvertAll(request => request.url));
            // Only the second-phase request reached the listener; the first phase's request to it
            // was dropped with the queue before being sent.
            Assert.Single(_authorizations);
        }
        finally
        {
            // Queue mode is restored because the setting is static and other tests expect it on.
            RequestsController.IsQueueMode = true;
            RequestsController.OnNetWorkError -= onNetworkError;
            Console.SetError(error);
        }
    }
}
