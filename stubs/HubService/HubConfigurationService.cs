// Stand-in for the hub's WCF configuration service, which is not in this project: it keeps the
// hub's port and the sites given at start, and answers the configurator's two operations.
using System;
using System.ServiceModel;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.ServiceExtensions;

namespace HubService
{
    /// <summary>
    /// The operations that the configurator calls.
    /// </summary>
    [ServiceContract]
    public interface IHubConfigurationService
    {
        /// <summary>
        /// Changes the hub's port.
        /// </summary>
        [OperationContract]
        Response UpdatePort(int port);

        /// <summary>
        /// Gets the hub's port and connected sites.
        /// </summary>
        [OperationContract]
        Response<HubState> GetConnectedSites();
    }

    /// <summary>
    /// Keeps the hub's port and sites in memory.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    [ServiceErrorHandlerBehaviour]
    public class HubConfigurationService : IHubConfigurationService
    {
        private readonly string[] _sites;
        private int _port;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HubConfigurationService(int port, string[] sites)
        {
            _port = port;
            _sites = sites;
        }

        /// <inheritdoc />
        public Response UpdatePort(int port)
        {
            if (port < 0 || port > 65535)
            {
                return new Response(false, $"Port number {port} is not between 0 and 65535.");
            }
            Console.WriteLine($"Port changed from {_port} to {port}.");
            _port = port;
            return new Response(true, null);
        }

        /// <inheritdoc />
        public Response<HubState> GetConnectedSites()
        {
            return new Response<HubState>(true, null) {Content = new HubState {PortNumber = _port, ConnectedSites = _sites}};
        }
    }
}
