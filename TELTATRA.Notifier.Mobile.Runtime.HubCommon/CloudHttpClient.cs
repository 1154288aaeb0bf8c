using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Polly;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;
using Logger = TELTATRA.BusinessCore.Helpers.Logger;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon
{
    /// <summary>
    /// Provides static access to the default <see cref="System.Net.Http.HttpClient" /> instance.
    /// Avoids common problems of WCF initialization.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Do not instanciate a new private <see cref="System.Net.Http.HttpClient" /> for each individual request, as this does not perform well.
    /// </para>
    /// </remarks>
    /// <example>
    /// <code>
    /// CloudHttpClient.HttpClient...
    /// </code>
    /// </example>
    public static class CloudHttpClient
    {
        private static readonly object ObjectLock;
        private static bool _usingClient1;
        private static readonly Timer ClientRecycleTimer;

        private static ITokenProvider _tokenProvider;

        /// <summary>
        /// Gets the default client.
        /// </summary>
        public static HttpClient HttpClient
        {
            get
            {
                lock (ObjectLock)
                {
                    // Readers get whichever client is current; the other one is disposed at the
                    // next recycle, so a caller holding a reference across a recycle may end up
                    // using a disposed client.
                    return _usingClient1
                        ? _httpClient1.Value
                        : _httpClient2.Value;
                }
            }
        }

        /// <summary>
        /// Gets the token provider.
        /// </summary>
        public static ITokenProvider TokenProvider
        {
            get
            {
                lock (ObjectLock)
                {
                    return _tokenProvider;
                }
            }
        }

        /// <summary>
        /// Initializes the default client.
        /// </summary>
        /// <param name="tokenProvider"></param>
        public static void Initialize(ITokenProvider tokenProvider)
        {
            if (tokenProvider == null)
            {
                throw new ArgumentNullException(nameof(tokenProvider));
            }
            lock (ObjectLock)
            {
                _tokenProvider = tokenProvider;
                // Create at least one http client
                RecycleHttpClient();
            }
        }

        static CloudHttpClient()
        {
            ObjectLock = new object();
            // Security
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Setup to drop client every so often to account for DNS changes
            ServicePointManager.DnsRefreshTimeout = (int)TimeSpan.FromMinutes(3).TotalMilliseconds;
            // Setup to terminate idle connections after an arbitrary time to account for changes in DNS:
            ServicePointManager.MaxServicePointIdleTime = (int)TimeSpan.FromMinutes(2).TotalMilliseconds;
            // Limit number of connections to a host in non-async operations
            ServicePointManager.DefaultConnectionLimit = 100;

            // Only client 1 exists until the first recycle; client 2 stays null until then, which
            // is why disposal uses the null-conditional operator.
            _httpClient1 = new Lazy<HttpClient>(GetCloudClient);
            _usingClient1 = true;

            // Setup client recycle
            ClientRecycleTimer = new Timer(RecycleHttpClient, null, (int)TimeSpan.FromMinutes(30).TotalMilliseconds,
                (int)TimeSpan.FromMinutes(30).TotalMilliseconds);
        }

        /// <summary>
        /// Recycles the Http client to compensate for DNS rotation on the server side.
        /// </summary>
        private static void RecycleHttpClient(object state = null)
        {
            Logger.LogTrace(TraceType.HubCommon);
            lock (ObjectLock)
            {
                // Alternates between the two slots: the one not in use is disposed and replaced,
                // which gives requests in flight on the old current client a full period to
                // finish.
                if (_usingClient1)
                {
                    // Dispose http client2
                    DisposeHttpClient(_httpClient2?.Value);

                    // Setup a new client while using client1
                    _httpClient2 = new Lazy<HttpClient>(GetCloudClient);
                    _usingClient1 = false;
                }
                else
                {
                    DisposeHttpClient(_httpClient1?.Value);
                    _httpClient1 = new Lazy<HttpClient>(GetCloudClient);
                    _usingClient1 = true;
                }
            }
        }

        private static void DisposeHttpClient(HttpClient client)
        {
            try
            {
                client?.Dispose();
            }
            catch (Exception e)
            {
                Logger.LogException(e, TraceType.HubCommon);
            }
        }

        private static Lazy<HttpClient> _httpClient1, _httpClient2;

        private static HttpClient GetCloudClient()
        {
            // NOTE: Return a new instance of cloud client that retries based on http directives
            return new HttpClient(new RetryHandler(new HttpClientHandler(), TokenProvider))
            {
                DefaultRequestHeaders = {Accept = {new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json")}}
            };
        }
    }

    /// <summary>
    /// Invokes operations on the cloud.
    /// </summary>
    public class HttpCall : IHttpCall
    {
        private readonly ITokenProvider _tokenProvider;
        private readonly IHttpClientProvider _httpClientProvider;

        /// <summary>
        /// Sets the logger.
        /// </summary>
        public BusinessCore.Interfaces.ILogger Logger { get; set; } = new RuntimeLogger();

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HttpCall(ITokenProvider tokenProvider, IHttpClientProvider httpClientProvider)
        {
            _tokenProvider = tokenProvider;
            _httpClientProvider = httpClientProvider;
        }

        /// <summary>
        /// Requests a method on the cloud.
        /// </summary>
        public async Task<HttpResponse> Request(HttpRequest request)
        {
            if (request == null)
            {
                // A null request yields a null response rather than an HttpResponse carrying an
                // error.
                return null;
            }

            try
            {
                var authenticationToken = await GetToken(request);

                if (!authenticationToken.IsSucceeded)
                {
                    // Token failures are reported through Content only; HttpStatusCode stays at
                    // its default and IsSuccessStatusCode stays false.
                    return new HttpResponse {Content = authenticationToken.Error};
                }

                using (var requestMessage = BuildRequestMessage(request, authenticationToken.Content))
                {
                    var response = await _httpClientProvider.HttpClient.SendAsync(requestMessage);
                    return new HttpResponse
                    {
                        Content = await response.Content.ReadAsStringAsync(),
                        HttpStatusCode = (int)response.StatusCode,
                        IsSuccessStatusCode = response.IsSuccessStatusCode,
                        ReasonPhrase = response.ReasonPhrase,
                    };
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed read of the body, becomes an error response;
                // nothing is thrown to the caller.
                var errorMessage = $"Error calling cloud method {request.RequestUri}: {e.Message}";
                Logger.LogException(e, TraceType.HubCommon, errorMessage);
                return new HttpResponse {Content = errorMessage};
            }
        }

        private async Task<Response<string>> GetToken(HttpRequest request)
        {
            // Runtime requests ask for a cached token (regenerate = false); gateway requests use
            // the gateway overload.
            var response = request.Gateway == null
                ? await _tokenProvider.GetAuthToken(request.RuntimeId, false)
                : await _tokenProvider.GetAuthToken(request.Gateway);

            if (!string.IsNullOrWhiteSpace(response.Content))
            {
                return new Response<string>(true, null) {Content = response.Content};
            }
            var errorMessage = string.Format(BusinessCore.Resources.StringResources.Message_UnableToInvokeCloudMethod, request.RequestUri, request.RuntimeId, response.Error);
            Logger.Log(LogType.Error, TraceType.HubCommon, errorMessage);
            return new Response<string>(false, errorMessage);
        }

        private HttpRequestMessage BuildRequestMessage(HttpRequest request, string token)
        {
            var requestMessage = new HttpRequestMessage(request.HttpMethod, request.RequestUri);
            if (request.HttpVerb == HttpVerbType.Post || request.HttpVerb == HttpVerbType.Put)
            {
                // POST and PUT always carry a JSON body, an empty one when Content is null; other
                // verbs send no body.
                requestMessage.Content = new StringContent(request.Content ?? string.Empty, Encoding.UTF8, "application/json");
            }
            // NOTE: access token obtained up this point is regenerated manually
            requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            // RetryHandler reads this header to know which runtime's token to regenerate on a 401.
            requestMessage.Headers.Add("RuntimeId", request.RuntimeId.ToString());
            return requestMessage;
        }
    }

    public class RetryHandler : DelegatingHandler
    {
        private readonly ITokenProvider _tokenProvider;

        public RetryHandler(HttpMessageHandler innerHandler, ITokenProvider tokenProvider) : base(innerHandler)
        {
            _tokenProvider = tokenProvider;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A new policy pair is built per send, so retry counts and the single token refresh
            // apply to each request on its own, never shared across calls.
            var retryPolicy = Policy<HttpResponseMessage>
                .Handle<HttpRequestException>(e =>
                {
                    Logger.Log(LogType.Warning, TraceType.HubCommon, $"{nameof(RetryHandler)}{Environment.NewLine}{e}");
                    return true;// retry all HttpRequestExceptions
                })
                .WaitAndRetryAsync(3, // retry count
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(3, retryAttempt))); // exponetial back off

            var retryTokenPolicy = Policy
                .HandleResult<HttpResponseMessage>(message => message.StatusCode == HttpStatusCode.Unauthorized)
                .RetryAsync(1, async (message, retryCount, context) =>
                {
                    // Release the connection that the discarded 401 answer still holds
                    message.Result?.Dispose();
                    // NOTE: To avoid ActiveDirectory timing issues (like 20-40 sec ut), previously
                    // acquired access token is regenerated before a retry
                    await UpdateAuthenticationToken(request);
                });

            // The retry policy is outermost, so every transport retry can get its own 401 refresh;
            // a 401 after the one refresh is returned to the caller as a response, not thrown.
            return Policy.WrapAsync(retryPolicy, retryTokenPolicy)
                .ExecuteAsync(() => base.SendAsync(request, cancellationToken));
        }

        private async Task UpdateAuthenticationToken(HttpRequestMessage request)
        {
            Logger.Log(LogType.Warning, TraceType.HubCommon, $"Invalid authentication token");

            if (_tokenProvider == null)
            {
                Logger.Log(LogType.Warning, TraceType.HubCommon,
                    $"Unable to regenerate token, delegate method {_tokenProvider} is null");
            }
            else
            {
                // The runtime id is read back from the RuntimeId header that HttpCall adds; a
                // request sent without that header is retried with its old bearer token.
                if (!Guid.TryParse(request.Headers.FirstOrDefault(header => header.Key == "RuntimeId").Value?.FirstOrDefault(), out var runtimeId))
                {
                    Logger.Log(LogType.Warning, TraceType.HubCommon,
                        $"Unable to regenerate token, request headers does not contain an entry for runtime id");
                    return;
                }

                var authenticationToken = await _tokenProvider.GetAuthToken(runtimeId, true);

                // When no new token comes back the old Authorization header is kept, so the single
                // retry will most likely get 401 again.
                if (string.IsNullOrWhiteSpace(authenticationToken.Content))
                {
                    return;
                }

                request.Headers.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer",
                        authenticationToken.Content);
            }
        }
    }

    /// <summary>
    /// Generates token to support call to the cloud.
    /// </summary>
    /// <remarks>
    /// <para>Since there are no access denied type errors from the cloud, we can only assume that
    /// whenever we don't get an authentication error, then operation completed successfully.
    /// </para>
    /// </remarks>
    public class Token : IToken, IDisposable
    {
        private readonly Gateway _gateway;
        private readonly IPublicClientApplication _clientApp;
        private IAccount _account;

        private string Resource => _gateway.Resource;
        private string ClientId => _gateway.ClientId;
        private string TenantId => _gateway.Authority;

        public static event EventHandler AuthorizationFailed;

        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public Token(Gateway gateway)
        {
            _gateway = gateway;

            _clientApp = PublicClientApplicationBuilder.Create(ClientId)
                .WithAuthority(Microsoft.Identity.Client.AzureCloudInstance.AzurePublic, TenantId, true)
                .WithDefaultRedirectUri()
                .Build();
        }

        private static void OnAuthorizationFailed()
        {
            AuthorizationFailed?.Invoke(null, null);
        }

        private async Task<IAccount> GetAccount()
        {
            if (_account != null)
            {
                return _account;
            }
            // Only the first cached account whose username matches, ignoring case, is used; null
            // here makes the silent acquire fail and fall back to a password sign-in.
            return (await _clientApp.GetAccountsAsync())
                .FirstOrDefault(a => a.Username.Equals(_gateway.Username, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets token silently.
        /// </summary>
        private async Task<Response<string>> GetToken()
        {
            try
            {
                var account = await GetAccount();
                var authenticationResult = await _clientApp.AcquireTokenSilent(new[] { Resource }, account)
                    .ExecuteAsync();
                return new Response<string>(true, null)
                { Content = authenticationResult.AccessToken };
            }
            catch (MsalUiRequiredException)
            {
                // Invalid token, conditional access or MFA needed
                return await Authenticate();
            }
            catch (Exception ex)
            {
                // Any failure of silent acquisition falls back to a full password sign-in, not
                // only MsalUiRequiredException.
                Logger.LogException(ex, TraceType.HubCommon, $"Unable to acquire token silently for {_gateway.Username}.");
                // Unknown exception waiting to be disclosed, cloud server may not have been started
                return await Authenticate();
            }
        }

        /// <summary>
        /// Obtains access token from the cloud.
        /// </summary>
        /// <remarks>
        /// To avoid 20-40 sec time outs that could occur with ActiveDirectory and AuthenticationContext, 
        /// previously acquired access token is stored, and is to be regenerated only at the exact point
        /// when it is needed.
        /// </remarks>
        /// <returns>Access token.</returns>
        public async Task<Response<string>> Authenticate()
        {
            try
            {
                // The cache is cleared before the credential checks, so an empty username or
                // password still drops the cached account.
                await ClearToken();

                if (string.IsNullOrWhiteSpace(_gateway?.Username) ||
                    string.IsNullOrWhiteSpace(_gateway?.Password))
                {
                    return new Response<string>(false, BusinessCore.Resources.StringResources.Message_InvalidGatewayUsernamePasswordEmpty);
                }

                using (var pass = new SecureString())
                {
                    // Copies the password one character at a time, because SecureString only
                    // accepts appended characters.
                    _gateway.Password.ToList().ForEach(c =>
                    {
                        pass.AppendChar(c);
                    });

                    var authenticationResult = await _clientApp.AcquireTokenByUsernamePassword(new[] { Resource },
                            // We don't check if the gateway is able to connect to the cloud, so remove trailing/leading white space
                            _gateway.Username.Trim(), pass)
                        .ExecuteAsync();
                    // Stored so later silent requests and ClearToken skip the account lookup.
                    _account = authenticationResult.Account;

                    return new Response<string>(true, null) { Content = authenticationResult.AccessToken };
                }
            }
            catch (MsalException ex)
            {
                var message = BusinessCore.Resources.StringResources.Message_UnableToAuthenticateGateway;
                // Error codes: https://docs.microsoft.com/en-us/azure/active-directory/develop/reference-aadsts-error-codes
                if (ex.Message.Contains("AADSTS50126"))
                {
                    message += BusinessCore.Resources.StringResources.Message_InvalidUsernameOrPassword;
                }
                else if (ex.Message.Contains("AADSTS50055"))
                {
                    message += BusinessCore.Resources.StringResources.Message_PasswordIsExpired;
                }
                else if (ex.Message.Contains("accessing_ws_metadata_exchange_failed") ||
                         ex.Message.Contains("AADSTS50034"))
                {
                    message += BusinessCore.Resources.StringResources.Message_InvalidDomain;
                }
                else if (ex.Message.Contains("unknown_user_type"))
                {
                    message += BusinessCore.Resources.StringResources.Message_UnknownDomain;
                }
                else
                {
                    message += ex.ErrorCode;
                }
                Logger.LogException(ex, TraceType.HubCommon, message);
                // The static event fires for every Token instance's MSAL failure, always with a
                // null sender and null args.
                OnAuthorizationFailed();
                return new Response<string>(false, message);
            }
            catch (Exception ex)
            {
                var message = string.Format(
                    BusinessCore.Resources.StringResources
                       .Message_UnableToAuthenticateFor, _gateway?.Username);
               Logger.LogException(ex, TraceType.HubCommon, message);
                return new Response<string>(false, message);
            }
        }

        public async Task<Response<string>> GetAccessToken(bool regenerateToken)
        {
            try
            {
                // Waiting inside try means Release runs even if the wait throws, which can raise
                // the count of a semaphore never entered.
                await _semaphore.WaitAsync();
                return regenerateToken
                    ? await Authenticate()
                    : await GetToken();
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Clears token cache.
        /// </summary>
        public async Task ClearToken()
        {
            var account = await GetAccount();

            if (account == null)
            {
                return;
            }
            // Removes the _account field, not the local found by the lookup, so this only acts
            // when the account was set by an earlier sign-in.
            await _clientApp.RemoveAsync(_account);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _semaphore?.Dispose();
            }
        }
    }
}
