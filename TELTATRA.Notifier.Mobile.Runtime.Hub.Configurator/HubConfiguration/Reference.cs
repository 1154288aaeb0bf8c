namespace TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration {
    using System.Diagnostics;
    using System.ServiceModel;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="HubConfiguration.IHubConfigurationService")]
    public interface IHubConfigurationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHubConfigurationService/UpdatePort", ReplyAction="http://tempuri.org/IHubConfigurationService/UpdatePortResponse")]
        TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.Response UpdatePort(int port);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHubConfigurationService/UpdatePort", ReplyAction="http://tempuri.org/IHubConfigurationService/UpdatePortResponse")]
        System.Threading.Tasks.Task<TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.Response> UpdatePortAsync(int port);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHubConfigurationService/GetConnectedSites", ReplyAction="http://tempuri.org/IHubConfigurationService/GetConnectedSitesResponse")]
        TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.ResponseOfHubStatefKfLHfM_P GetConnectedSites();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHubConfigurationService/GetConnectedSites", ReplyAction="http://tempuri.org/IHubConfigurationService/GetConnectedSitesResponse")]
        System.Threading.Tasks.Task<TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.ResponseOfHubStatefKfLHfM_P> GetConnectedSitesAsync();
    }
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class HubConfigurationServiceClient : System.ServiceModel.ClientBase<TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.IHubConfigurationService>, TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.IHubConfigurationService {
        
        public HubConfigurationServiceClient() {
        }
        
        public HubConfigurationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public HubConfigurationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public HubConfigurationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public HubConfigurationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.Response UpdatePort(int port) {
            return base.Channel.UpdatePort(port);
        }
        
        public System.Threading.Tasks.Task<TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.Response> UpdatePortAsync(int port) {
            return base.Channel.UpdatePortAsync(port);
        }
        
        public TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.ResponseOfHubStatefKfLHfM_P GetConnectedSites() {
            return base.Channel.GetConnectedSites();
        }
        
        public System.Threading.Tasks.Task<TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration.ResponseOfHubStatefKfLHfM_P> GetConnectedSitesAsync() {
            return base.Channel.GetConnectedSitesAsync();
        }
    }
}
