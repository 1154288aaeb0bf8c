using System;
using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts
{
    /// <summary>
    /// Provides the bearer tokens for calls to the cloud.
    /// </summary>
    public interface ITokenProvider
    {
        /// <summary>
        /// Gets the token of a runtime, a new one when <paramref name="regenerate" /> is true.
        /// </summary>
        Task<Response<string>> GetAuthToken(Guid runtimeId, bool regenerate);

        /// <summary>
        /// Gets the token of a gateway.
        /// </summary>
        Task<Response<string>> GetAuthToken(Gateway gateway);
    }
}
