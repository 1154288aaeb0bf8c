/*
 * Sends one request to a cloud method from the command line and prints the answer. The URI, a
 * bearer token and an optional JSON body come from the arguments. A token provider built from that
 * token sets up the shared cloud client and is also handed to HttpCall, whose client provider
 * reads the shared client. The exit code is 2 for bad usage, 0 for a success status and 1
 * otherwise.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;

namespace CloudCall
{
    /// <summary>
    /// Calls a cloud method through HubCommon: CloudCall &lt;uri&gt; &lt;token&gt; [json].
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The URI and token are required, and a third argument becomes the body.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: CloudCall <uri> <token> [json]");
                return 2;
            }

            var tokenProvider = new CommandLineTokenProvider(args[1]);
            CloudHttpClient.Initialize(tokenProvider);
            var httpCall = new HttpCall(tokenProvider, new CloudHttpClientProvider());

            // With three arguments this is a POST carrying args[2]; otherwise it is a GET with no
            // body. The runtime id can be random because CommandLineTokenProvider ignores it.
            // Result blocks because Main is synchronous.
            var response = httpCall.Request(new HttpRequest
            {
                RuntimeId = Guid.NewGuid(),
                RequestUri = args[0],
                HttpVerb = args.Length > 2 ? HttpVerbType.Post : HttpVerbType.Get,
                Content = args.Length > 2 ? args[2] : null
            }).Result;

            // For example, this prints "201 Created" and then the body.
            Console.WriteLine($"{response.HttpStatusCode} {response.ReasonPhrase}");
            Console.WriteLine(response.Content);
            return response.IsSuccessStatusCode ? 0 : 1;
        }

        /// <summary>
        /// Answers every runtime with the token given on the command line, and a gateway through <see cref="Token" />.
        /// </summary>
        private class CommandLineTokenProvider : ITokenProvider
        {
            private readonly string _token;

            public CommandLineTokenProvider(string token)
            {
                _token = token;
            }

            public Task<Response<string>> GetAuthToken(Guid runtimeId, bool regenerate)
            {
                // The regenerate flag is ignored, so a renewal gets the same token back.
                return Task.FromResult(new Response<string>(true, null) {Content = _token});
            }

            /// <summary>
            /// The gateway signs in through a Token made from it, which is disposed after the call.
            /// It asks for the current token, not a new one.
            /// </summary>
            public async Task<Response<string>> GetAuthToken(Gateway gateway)
            {
                using (var token = new Token(gateway))
                {
                    return await token.GetAccessToken(false);
                }
            }
        }

        /// <summary>
        /// Hands out the shared cloud client.
        /// </summary>
        private class CloudHttpClientProvider : IHttpClientProvider
        {
            /// <summary>
            /// The property is read on each access, so it always gives the shared client as it is
            /// now.
            /// </summary>
            public HttpClient HttpClient => CloudHttpClient.HttpClient;
        }
    }
}
