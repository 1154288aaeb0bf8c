using System;
using System.Net.Http;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto
{
    /// <summary>
    /// A call to a cloud method.
    /// </summary>
    public class HttpRequest
    {
        /// <summary>
        /// Gets or sets the runtime whose token is sent.
        /// </summary>
        public Guid RuntimeId { get; set; }

        /// <summary>
        /// Gets or sets the gateway whose token is sent instead, when set.
        /// </summary>
        public Gateway Gateway { get; set; }

        /// <summary>
        /// Gets or sets the URI of the method.
        /// </summary>
        public string RequestUri { get; set; }

        /// <summary>
        /// Gets or sets the verb.
        /// </summary>
        public HttpVerbType HttpVerb { get; set; }

        /// <summary>
        /// Gets or sets the JSON body of a POST or PUT.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets the HTTP method of <see cref="HttpVerb" />.
        /// </summary>
        public HttpMethod HttpMethod => new HttpMethod(HttpVerb.ToString().ToUpperInvariant());
    }
}
