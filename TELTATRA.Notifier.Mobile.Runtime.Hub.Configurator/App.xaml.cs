/*
 * Sets up the configurator at start-up. It applies the theme, ensures only one copy runs, and sets
 * both string-resource sets and the Telerik localization manager to the user's current culture.
 * The named mutex taken here is held for the app's lifetime and disposed in OnExit.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Resources;
using TELTATRA.PresentationCore.Resources;
using StringResources = TELTATRA.BusinessCore.Resources.StringResources;

namespace TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator
{
    public partial class App : IDisposable
    {
        private Mutex _mutex;

        public App()
        {
            Win911ThemeManager.Singleton.InitializeTheme(false, false);
            // Runs before the culture setup, so a second copy exits without configuring
            // localization, though the theme has already been initialized by then.
            SingleInstanceCheck();

            var culture = CultureInfo.CurrentCulture;
            StringResources.Culture = culture;
            TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.Resources.StringResources.Culture = culture;

            Thread.CurrentThread.CurrentUICulture = TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.Resources.StringResources.Culture;

            LocalizationManager.DefaultCulture = StringResources.Culture;
            LocalizationManager.Manager = new LocalizationManager
            {
                ResourceManager = StringResources.ResourceManager,
                Culture = StringResources.Culture
            };
        }

        public void SingleInstanceCheck()
        {
            // If another process already created the same-named mutex, isNew is false and this
            // copy ends with exit code 0.
            _mutex = new Mutex(true, "HubConfigurator", out var isNew);
            if (!isNew)
                Environment.Exit(0);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Dispose();
            base.OnExit(e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            _mutex?.Dispose();
        }
    }
}
