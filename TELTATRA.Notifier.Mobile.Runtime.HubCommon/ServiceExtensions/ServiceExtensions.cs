/*
 * Sends WCF errors through a handler that logs them. Applied as a service behavior, the attribute
 * adds a ServiceErrorHandler to each channel dispatcher of the host. Applied as an endpoint
 * behavior, it adds one to the client's callback dispatcher. The handler logs every exception and
 * turns any exception that is not a FaultException into a plain fault carrying only its message.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.ServiceExtensions
{
    public class ServiceErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            Logger.LogException(error, TraceType.HubCommon);
            // Returning true tells WCF the error is handled, so the session and instance context
            // are not aborted.
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message msg)
        {
            // A FaultException leaves msg untouched, so only other exceptions get a replacement
            // fault.
            if (error is FaultException)
            {
                return;
            }

            // Only the exception's message goes into the reply, as a fault with no detail type.
            var faultException = new FaultException(error?.Message);

            var messageFault = faultException.CreateMessageFault();
            msg = Message.CreateMessage(version, messageFault, faultException.Action);
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ServiceErrorHandlerBehaviourAttribute : Attribute, IServiceBehavior, IEndpointBehavior
    {
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (var item in serviceHostBase?.ChannelDispatchers)
            {
                (item as ChannelDispatcher)?.ErrorHandlers.Add(new ServiceErrorHandler());
            }
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // This covers duplex clients: errors thrown while dispatching callback operations
            // reach the same logging handler.
            clientRuntime?.CallbackDispatchRuntime.ChannelDispatcher.ErrorHandlers.Add(new ServiceErrorHandler());
        }
    }
}
