using System.Runtime.Serialization;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto
{
    /// <summary>
    /// The outcome of an operation.
    /// </summary>
    [DataContract]
    public class Response
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Response(bool isSucceeded, string error)
        {
            IsSucceeded = isSucceeded;
            Error = error;
        }

        /// <summary>
        /// Gets or sets whether the operation succeeded.
        /// </summary>
        [DataMember]
        public bool IsSucceeded { get; set; }

        /// <summary>
        /// Gets or sets the error of a failed operation.
        /// </summary>
        [DataMember]
        public string Error { get; set; }
    }

    /// <summary>
    /// The outcome of an operation with its result.
    /// </summary>
    [DataContract]
    public class Response<T> : Response
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Response(bool isSucceeded, string error) : base(isSucceeded, error)
        {
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        [DataMember]
        public T Content { get; set; }
    }
}
