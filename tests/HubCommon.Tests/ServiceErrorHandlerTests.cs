/*
 * Tests the WCF error handling in HubCommon. Adding the behaviour attribute to a host must put
 * exactly one ServiceErrorHandler on each channel dispatcher once the host is open. HandleError
 * must write the exception message through Trace and report the error as handled. ProvideFault
 * must leave a FaultException to WCF but turn any other exception into a fault message whose
 * faultstring is the exception's message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.ServiceExtensions;
using Xunit;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Tests
{
    public class ServiceErrorHandlerTests
    {
        [ServiceContract]
        public interface IPingService
        {
            [OperationContract]
            int Ping();
        }

        public class PingService : IPingService
        {
            public int Ping() => 1;
        }

        [Fact]
        public void Behaviour_PutsAnErrorHandlerOnEachChannelDispatcher()
        {
            // Hosting by type keeps this test apart from the single-instance hub service.
            var host = new ServiceHost(typeof(PingService));
            host.AddServiceEndpoint(typeof(IPingService), new BasicHttpBinding(), $"http://127.0.0.1:{TestServer.FreePort()}/ping");
            // The behaviour is added to the description directly, in the same way HubService's
            // Program adds it.
            host.Description.Behaviors.Add(new ServiceErrorHandlerBehaviourAttribute());
            try
            {
                // Channel dispatchers are built when the host opens, so the check can only run
                // after Open.
                host.Open();

                Assert.NotEmpty(host.ChannelDispatchers);
                Assert.All(host.ChannelDispatchers.Cast<ChannelDispatcher>(),
                    dispatcher => Assert.Single(dispatcher.ErrorHandlers.OfType<ServiceErrorHandler>()));
            }
            finally
            {
                // Abort tears the host down without waiting for a graceful close.
                host.Abort();
            }
        }

        [Fact]
        public void HandleError_LogsTheErrorAndMarksItHandled()
        {
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            // Logger writes through Trace.WriteLine, so a listener on a StringWriter captures the
            // entry.
            Trace.Listeners.Add(listener);
            try
            {
                Assert.True(new ServiceErrorHandler().HandleError(new InvalidOperationException("disk full")));
                // The listener is flushed so its buffered text reaches the StringWriter before it
                // is read.
                listener.Flush();
                Assert.Contains("disk full", log.ToString());
            }
            finally
            {
                // The listener is removed so that later tests do not write into this StringWriter.
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void ProvideFault_KeepsFaultExceptionsAndTurnsOtherErrorsIntoFaults()
        {
            Message message = null;
            // A FaultException leaves the message null, so WCF builds the fault itself.
            new ServiceErrorHandler().ProvideFault(new FaultException("own fault"), MessageVersion.Soap11, ref message);
            Assert.Null(message);

            // The same message variable is reused. It is still null here, so ProvideFault must
            // create the message.
            new ServiceErrorHandler().ProvideFault(new InvalidOperationException("disk full"), MessageVersion.Soap11, ref message);
            Assert.True(message.IsFault);
            var body = new StringWriter();
            // The body is written through FaultCodeTolerantWriter so an empty fault code cannot
            // stop the write.
            using (var writer = XmlDictionaryWriter.CreateDictionaryWriter(new FaultCodeTolerantWriter(body)))
            {
                message.WriteBodyContents(writer);
            }
            Assert.Contains(">disk full</faultstring>", body.ToString());
        }

        /// <summary>
        /// Mono gives a FaultException made from a message an empty fault code, which XmlTextWriter refuses to write.
        /// </summary>
        private class FaultCodeTolerantWriter : XmlTextWriter
        {
            public FaultCodeTolerantWriter(TextWriter writer) : base(writer)
            {
            }

            public override void WriteQualifiedName(string localName, string ns)
            {
                // When the local name is empty, the qualified name is skipped and the rest of the
                // fault, including faultstring, is still written.
                if (localName != string.Empty)
                {
                    base.WriteQualifiedName(localName, ns);
                }
            }
        }
    }
}
