using System.Net.Http;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts
{
    /// <summary>
    /// Provides the client that sends calls to the cloud.
    /// </summary>
    public interface IHttpClientProvider
    {
        /// <summary>
        /// Gets the client.
        /// </summary>
        HttpClient HttpClient { get; }
    }
}
