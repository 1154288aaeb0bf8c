/*
 * Holds one static BusinessCore StringResources instance and returns it from the Strings property
 * of every wrapper.
 */
using TELTATRA.BusinessCore.Resources;

namespace TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.Resources
{
    public class StringResourcesWrapper
    {
        private static readonly StringResources _stringResources = new StringResources();
        public StringResources Strings => _stringResources;
    }
}
