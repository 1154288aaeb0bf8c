namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto
{
    /// <summary>
    /// The answer to a call to a cloud method.
    /// </summary>
    public class HttpResponse
    {
        /// <summary>
        /// Gets or sets the body, or the error text of a call that failed before an answer.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        public int HttpStatusCode { get; set; }

        /// <summary>
        /// Gets or sets whether the status code is a success.
        /// </summary>
        public bool IsSuccessStatusCode { get; set; }

        /// <summary>
        /// Gets or sets the reason phrase.
        /// </summary>
        public string ReasonPhrase { get; set; }
    }
}
