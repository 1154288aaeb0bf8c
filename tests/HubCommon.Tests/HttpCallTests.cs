/*
 * Runs HttpCall against a local TestServer. The tests check what is sent and how the answer is
 * mapped into HttpResponse. They also cover the gateway token path and a failing token provider.
 * The last test covers a refused connection and a null request, neither of which may throw. Some
 * tests pass their own HttpClient so they do not depend on the shared client being set up.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;
using Xunit;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Tests
{
    public class HttpCallTests
    {
        [Fact]
        public async Task Post_SendsBearerTokenRuntimeIdAndBody_AndReturnsTheAnswer()
        {
            var tokenProvider = new TestTokenProvider();
            CloudHttpClient.Initialize(tokenProvider);
            var runtimeId = Guid.NewGuid();
            using (var server = new TestServer(authorization => 201))
            {
                var response = await new HttpCall(tokenProvider, new TestHttpClientProvider()).Request(new HttpRequest
                {
                    RuntimeId = runtimeId, RequestUri = server.Uri, HttpVerb = HttpVerbType.Post, Content = "{\"a\":1}"
                });

                // The server records the Authorization header, the RuntimeId header and the body,
                // so this one tuple checks all three for the single request.
                Assert.Equal(("Bearer old-token", runtimeId.ToString(), "{\"a\":1}"), server.Requests.Single());
                Assert.Equal(201, response.HttpStatusCode);
                Assert.True(response.IsSuccessStatusCode);
                // "Created" is the standard reason phrase for the 201 status chosen above.
                Assert.Equal("Created", response.ReasonPhrase);
                // TestServer echoes the body with an "echo:" prefix, so this shows that Content
                // holds the answer's body.
                Assert.Equal("echo:{\"a\":1}", response.Content);
            }
        }

        [Fact]
        public async Task GatewayRequest_SendsTheGatewayToken()
        {
            var tokenProvider = new TestTokenProvider();
            var gateway = new Gateway {Username = "user"};
            using (var server = new TestServer(authorization => 200))
            {
                // A fresh HttpClient is used here, so no CloudHttpClient.Initialize call is
                // needed.
                await new HttpCall(tokenProvider, new TestHttpClientProvider(new HttpClient())).Request(
                    new HttpRequest {Gateway = gateway, RequestUri = server.Uri});

                Assert.Same(gateway, tokenProvider.GatewayRequests.Single());
                // A request with a gateway takes the gateway token only and never asks for a
                // runtime token.
                Assert.Empty(tokenProvider.RegenerateRequests);
                Assert.Equal("Bearer gateway-token", server.Requests.Single().Authorization);
            }
        }

        [Fact]
        public async Task TokenFailure_ReturnsTheErrorWithoutSending()
        {
            // A null Token makes the provider fail with the error "no token".
            var tokenProvider = new TestTokenProvider {Token = null};
            var runtimeId = Guid.NewGuid();
            using (var server = new TestServer(authorization => 200))
            {
                var response = await new HttpCall(tokenProvider, new TestHttpClientProvider(new HttpClient())).Request(
                    new HttpRequest {RuntimeId = runtimeId, RequestUri = server.Uri});

                Assert.Empty(server.Requests);
                // The status stays 0 because nothing was sent. The content carries the URI, the
                // runtime id and the provider's error.
                Assert.Equal(0, response.HttpStatusCode);
                Assert.Contains(server.Uri, response.Content);
                Assert.Contains(runtimeId.ToString(), response.Content);
                Assert.Contains("no token", response.Content);
            }
        }

        [Fact]
        public async Task RefusedConnectionOrNullRequest_ThrowsNothing()
        {
            var httpCall = new HttpCall(new TestTokenProvider(), new TestHttpClientProvider(new HttpClient()));
            // FreePort returns a port that nothing listens on, so the connection is refused. The
            // plain HttpClient does not retry.
            var uri = $"http://127.0.0.1:{TestServer.FreePort()}/api/method";

            var response = await httpCall.Request(new HttpRequest {RequestUri = uri});

            Assert.False(response.IsSuccessStatusCode);
            Assert.StartsWith($"Error calling cloud method {uri}: ", response.Content);
            // A null request returns null rather than throwing.
            Assert.Null(await httpCall.Request(null));
        }
    }
}
