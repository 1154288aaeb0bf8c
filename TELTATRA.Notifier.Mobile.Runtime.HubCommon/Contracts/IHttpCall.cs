using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Contracts
{
    /// <summary>
    /// Invokes operations on the cloud.
    /// </summary>
    public interface IHttpCall
    {
        /// <summary>
        /// Requests a method on the cloud.
        /// </summary>
        Task<HttpResponse> Request(HttpRequest request);
    }
}
