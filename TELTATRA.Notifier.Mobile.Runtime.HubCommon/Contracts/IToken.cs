using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts
{
    /// <summary>
    /// Signs a gateway user in to the cloud.
    /// </summary>
    public interface IToken
    {
        /// <summary>
        /// Obtains a new access token from the cloud.
        /// </summary>
        Task<Response<string>> Authenticate();

        /// <summary>
        /// Gets the access token, a new one when <paramref name="regenerateToken" /> is true.
        /// </summary>
        Task<Response<string>> GetAccessToken(bool regenerateToken);

        /// <summary>
        /// Clears the token cache.
        /// </summary>
        Task ClearToken();
    }
}
