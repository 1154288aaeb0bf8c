// Stand-in for the hub's WCF configuration service, which is not in this project:
// HubService <port> [site ...] hosts it where the configurator's App.config looks for it.
using System;
using System.Linq;
using System.ServiceModel;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.ServiceExtensions;

namespace HubService
{
    public static class Program
    {
        private const string Address = "http://localhost:8733/HubConfigurationService";

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: HubService <port> [site ...]");
                return 2;
            }

            var host = new ServiceHost(new HubConfigurationService(port, args.Skip(1).ToArray()));
            host.AddServiceEndpoint(typeof(IHubConfigurationService), new BasicHttpBinding(), Address);
            // Mono's WCF does not pick service behaviours from attributes.
            if (host.Description.Behaviors.Find<ServiceErrorHandlerBehaviourAttribute>() == null)
            {
                host.Description.Behaviors.Add(new ServiceErrorHandlerBehaviourAttribute());
            }
            host.Open();
            Console.WriteLine($"Hub configuration service at {Address}, port {port}; press Enter to stop.");
            Console.ReadLine();
            host.Close();
            return 0;
        }
    }
}
