/*
 * Checks two behaviours of the shared cloud client once it is set up with a token provider. After
 * a 401 answer, the client asks for a new runtime token once and sends the request again. A
 * refused connection is held and retried until the server starts listening.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;
using Xunit;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Tests
{
    public class CloudHttpClientTests
    {
        [Fact]
        public async Task Unauthorized_RenewsTheRuntimeTokenOnceAndSendsAgain()
        {
            var tokenProvider = new TestTokenProvider();
            CloudHttpClient.Initialize(tokenProvider);
            // The server answers 200 only for the renewed token, so the first send, which carries
            // "old-token", gets a 401.
            using (var server = new TestServer(authorization => authorization == "Bearer new-token" ? 200 : 401))
            {
                var response = await new HttpCall(tokenProvider, new TestHttpClientProvider()).Request(
                    new HttpRequest {RuntimeId = Guid.NewGuid(), RequestUri = server.Uri});

                Assert.Equal(200, response.HttpStatusCode);
                // The expected calls are one normal token request and then exactly one regenerate
                // request.
                Assert.Equal(new[] {false, true}, tokenProvider.RegenerateRequests);
                Assert.Equal(new[] {"Bearer old-token", "Bearer new-token"}, server.Requests.Select(r => r.Authorization));
            }
        }

        [Fact]
        public async Task RefusedConnection_IsRetriedUntilTheServerIsUp()
        {
            CloudHttpClient.Initialize(new TestTokenProvider());
            // The server is built without being started, so its port refuses connections.
            using (var server = new TestServer(authorization => 200, false))
            {
                var sending = CloudHttpClient.HttpClient.GetAsync(server.Uri);
                await Task.Delay(TimeSpan.FromSeconds(1));
                Assert.False(sending.IsCompleted);
                server.Start();

                var response = await sending;

                Assert.Equal(200, (int)response.StatusCode);
                // Only one request is recorded, because the attempts made before Start never
                // reached the listener.
                Assert.Single(server.Requests);
            }
        }
    }
}
