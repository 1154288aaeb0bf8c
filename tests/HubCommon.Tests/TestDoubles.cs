/*
 * Test doubles for HubCommon. TestTokenProvider hands out fixed tokens and records every request
 * in order. TestHttpClientProvider gives either a client the test passes in or the shared
 * CloudHttpClient. TestServer is an HttpListener on a free loopback port that runs on a background
 * task. It records each request in a concurrent queue and answers with a status computed from the
 * Authorization header, echoing the body.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;
using Xunit;

// CloudHttpClient is static: the tests that set it up must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Tests
{
    /// <summary>
    /// Answers runtimes with <see cref="Token" />, or with <see cref="RenewedToken" /> when asked to regenerate.
    /// </summary>
    internal class TestTokenProvider : ITokenProvider
    {
        /// <summary>
        /// Setting Token to null makes every non-regenerating request fail.
        /// </summary>
        public string Token { get; set; } = "old-token";
        public string RenewedToken { get; set; } = "new-token";
        /// <summary>
        /// Holds the regenerate flag of each runtime request, in call order. For example, a renewal
        /// after a 401 gives {false, true}.
        /// </summary>
        public List<bool> RegenerateRequests { get; } = new List<bool>();
        public List<Gateway> GatewayRequests { get; } = new List<Gateway>();

        public Task<Response<string>> GetAuthToken(Guid runtimeId, bool regenerate)
        {
            RegenerateRequests.Add(regenerate);
            var token = regenerate ? RenewedToken : Token;
            // A null token gives a failed response with the error "no token" and null content.
            return Task.FromResult(new Response<string>(token != null, token == null ? "no token" : null) {Content = token});
        }

        public Task<Response<string>> GetAuthToken(Gateway gateway)
        {
            GatewayRequests.Add(gateway);
            // Gateway requests always succeed with the same fixed token.
            return Task.FromResult(new Response<string>(true, null) {Content = "gateway-token"});
        }
    }

    /// <summary>
    /// Hands out a given client, or the shared cloud client as the program does.
    /// </summary>
    internal class TestHttpClientProvider : IHttpClientProvider
    {
        private readonly HttpClient _httpClient;

        public TestHttpClientProvider(HttpClient httpClient = null)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// When no client was given, the shared client is read on each access.
        /// </summary>
        public HttpClient HttpClient => _httpClient ?? CloudHttpClient.HttpClient;
    }

    /// <summary>
    /// An HTTP server on 127.0.0.1 that records each request and answers with the status that
    /// the test picks from its Authorization header, echoing the body.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<string, int> _status;

        /// <summary>
        /// Passing start as false reserves a URI whose port refuses connections until Start is
        /// called.
        /// </summary>
        public TestServer(Func<string, int> status, bool start = true)
        {
            _status = status;
            var port = FreePort();
            Uri = $"http://127.0.0.1:{port}/api/method";
            // The prefix covers the whole host, so requests to /api/method reach the listener.
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            if (start)
            {
                Start();
            }
        }

        public string Uri { get; }

        /// <summary>
        /// A concurrent queue is used because Serve adds entries on a pool thread while the test
        /// reads them.
        /// </summary>
        public ConcurrentQueue<(string Authorization, string RuntimeId, string Body)> Requests { get; } =
            new ConcurrentQueue<(string, string, string)>();

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port, and Stop releases it so HttpListener can
            // bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            _listener.Start();
            // Serve runs in the background and is not awaited. Dispose is what ends it.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            // Closing the listener makes GetContextAsync throw, and the catch ends the loop.
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                var authorization = context.Request.Headers["Authorization"];
                Requests.Enqueue((authorization, context.Request.Headers["RuntimeId"], body));
                // The test's function picks the status from the raw header. A request with no
                // Authorization header passes null.
                context.Response.StatusCode = _status(authorization);
                var answer = System.Text.Encoding.UTF8.GetBytes("echo:" + body);
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                // Closing the response sends it to the client.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener stops Serve and frees the port.
            _listener.Close();
        }
    }
}
