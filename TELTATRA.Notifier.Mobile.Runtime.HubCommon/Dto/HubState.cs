using System.Runtime.Serialization;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto
{
    /// <summary>
    /// The hub's port and the sites connected to it.
    /// </summary>
    [DataContract]
    public class HubState
    {
        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [DataMember]
        public int PortNumber { get; set; }

        /// <summary>
        /// Gets or sets the connected sites.
        /// </summary>
        [DataMember]
        public string[] ConnectedSites { get; set; }
    }
}
