/*
 * Shows the hub's connected sites and port number, and lets the user edit the port. Data comes
 * from HubConfigurationServiceClient on load, on Refresh, and from a one-shot timer that re-arms
 * itself after each refresh. User-started calls go through ExecuteAsync, which shows the busy
 * indicator and reports exceptions, while timer refreshes run silently. Editing swaps the port
 * text block and Edit button for a text box with Save and Cancel, and a successful save swaps them
 * back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.HubConfiguration;
using ConfiguratorStringResources = TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator.Resources.StringResources;
using Timer = System.Timers.Timer;

namespace TELTATRA.Notifier.Mobile.Runtime.Hub.Configurator
{
    public partial class MainWindow : IDisposable
    {
        /// <summary>
        /// This is the delay between the end of one silent refresh and the start of the next, not a
        /// fixed period, because the timer is restarted only after each refresh finishes.
        /// </summary>
        private const int SITES_UPDATE_INTERVAL_MS = 3000;
        /// <summary>
        /// Bound as the list box's ItemsSource, so it must be changed on the UI thread;
        /// PopulateListBox clears and refills it.
        /// </summary>
        private readonly ObservableCollection<string> _sites = new ObservableCollection<string>();
        private readonly Timer _refreshSitesTimer = new Timer();

        public MainWindow()
        {
            InitializeComponent();

            ConnectedSitesListBox.ItemsSource = _sites;
            PopulateListBoxAsync();

            // With AutoReset off the timer fires once per Start, so refreshes cannot pile up while
            // the service is slow.
            _refreshSitesTimer.AutoReset = false;
            _refreshSitesTimer.Interval = SITES_UPDATE_INTERVAL_MS;
            _refreshSitesTimer.Elapsed += RefreshSitesSilently;
            _refreshSitesTimer.Start();
        }

        private void RefreshSitesSilently(object sender, ElapsedEventArgs e)
        {
            _refreshSitesTimer.Stop();

            // Elapsed is raised on a thread-pool thread, so the refresh is marshalled to the UI
            // thread, where the controls and _sites can be touched; the timer restarts only after
            // the refresh completes.
            Dispatcher.Invoke(async () =>
                {
                    await PopulateListBox(true);
                    _refreshSitesTimer.Start();
                }
            );
        }

        /// <summary>
        /// async void lets button handlers fire and forget; exceptions from action are shown in a
        /// message box instead of escaping, and the busy indicator is cleared in every case.
        /// </summary>
        private async void ExecuteAsync(Func<Task> action)
        {
            try
            {
                BusyIndicator.IsBusy = true;
                await action();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                BusyIndicator.IsBusy = false;
            }
        }

        private void PopulateListBoxAsync()
        {
            ExecuteAsync(() => PopulateListBox(false));
        }

        #region Populate ListBox

        /// <summary>
        /// isSilent suppresses error message boxes for timer refreshes; the panels still switch to
        /// the error state either way.
        /// </summary>
        private async Task PopulateListBox(bool isSilent)
        {
            LoadingType loadingStatus;

            try
            {
                using (var client = new HubConfigurationServiceClient())
                {
                    var result = await client.GetConnectedSitesAsync();
                    // Cleared before IsSucceeded is checked, so a failed response leaves the list
                    // empty rather than showing stale sites.
                    _sites.Clear();

                    if (result.IsSucceeded)
                    {
                        // A null ConnectedSites array makes OrderBy throw, and the catch below
                        // turns that into the Error state.
                        foreach (var site in result.Content.ConnectedSites.OrderBy(site => site))
                            _sites.Add(site);

                        PortNumberTextBlock.Text = result.Content.PortNumber.ToString();

                        // Example: a reply with an empty array leaves the list empty and shows the
                        // no-sites panel instead of the list.
                        loadingStatus = result.Content.ConnectedSites.Any() ? LoadingType.Succeeded : LoadingType.NoSites;
                    }
                    else
                    {
                        loadingStatus = LoadingType.Error;
                        if (!isSilent)
                            MessageBox.Show(result.Error);
                    }
                }
            }
            catch (Exception exc)
            {
                loadingStatus = LoadingType.Error;
                if (!isSilent)
                    MessageBox.Show(exc.Message);
            }

            SetVisible(loadingStatus);
        }

        /// <summary>
        /// Collapses all four status elements first, then shows only those for the given status, so
        /// no elements from an earlier state stay visible.
        /// </summary>
        private void SetVisible(LoadingType loadingStatus)
        {
            UnableToConnectToMobileHub.Visibility = Visibility.Collapsed;
            NoSitesAreConnected.Visibility = Visibility.Collapsed;
            ConnectedSitesListBox.Visibility = Visibility.Collapsed;
            Notes.Visibility = Visibility.Collapsed;

            switch (loadingStatus)
            {
                case LoadingType.Succeeded:
                    ConnectedSitesListBox.Visibility = Visibility.Visible;
                    Notes.Visibility = Visibility.Visible;
                    break;
                case LoadingType.NoSites:
                    NoSitesAreConnected.Visibility = Visibility.Visible;
                    break;
                case LoadingType.Error:
                    UnableToConnectToMobileHub.Visibility = Visibility.Visible;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(loadingStatus), loadingStatus, null);
            }
        }

        private enum LoadingType
        {
            Succeeded,
            NoSites,
            Error
        }

        #endregion

        private void EditBtn_OnClick(object sender, RoutedEventArgs e)
        {
            PortNumberTextBlock.Visibility = Visibility.Collapsed;
            EditBtn.Visibility = Visibility.Collapsed;

            PortNumberTextBox.Visibility = Visibility.Visible;
            PortNumberTextBox.Text = PortNumberTextBlock.Text;
            SaveBtn.Visibility = Visibility.Visible;
            CancelBtn.Visibility = Visibility.Visible;
            ChangeNotes.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns true only when the service accepts the port, and only then updates the display;
        /// failures show a message and return false, which keeps the window in edit mode.
        /// </summary>
        private async Task<bool> SavePortNumber(int portNo)
        {
            try
            {
                using (var client = new HubConfigurationServiceClient())
                {
                    var result = await client.UpdatePortAsync(portNo);

                    if (result.IsSucceeded)
                    {
                        PortNumberTextBlock.Text = portNo.ToString();
                        return true;
                    }

                    MessageBox.Show(result.Error);
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Can't connect to Mobile Hub " + exc.Message);
                return false;
            }
        }

        private async Task SavePortNumberAsync()
        {
            // Text that is not an integer does nothing here, so the edit controls stay open.
            if (int.TryParse(PortNumberTextBox.Text, out var portNo))
            {
                if (!await SavePortNumber(portNo))
                    return;

                PortNumberTextBlock.Visibility = Visibility.Visible;
                EditBtn.Visibility = Visibility.Visible;

                PortNumberTextBox.Visibility = Visibility.Collapsed;
                SaveBtn.Visibility = Visibility.Collapsed;
                CancelBtn.Visibility = Visibility.Collapsed;
                ChangeNotes.Visibility = Visibility.Collapsed;
            }
        }

        private void SaveBtn_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAsync(SavePortNumberAsync);
        }

        private void RefreshBtn_OnClick(object sender, RoutedEventArgs e)
        {
            PopulateListBoxAsync();
        }

        /// <summary>
        /// Only warns and leaves the text as typed. Example: "70000" parses but is outside 0–65535,
        /// so the range message appears.
        /// </summary>
        private void PortNumberTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (!int.TryParse(PortNumberTextBox.Text, out var portNo))
            {
                MessageBox.Show("Numbers only");
                return;
            }

            if (portNo < 0 || portNo > 65535)
                MessageBox.Show("Port number must be btween 0 and 65535");
        }

        /// <summary>
        /// Leaves edit mode without saving; the text block still shows the last loaded or saved
        /// port.
        /// </summary>
        private void CancelBtn_OnClick(object sender, RoutedEventArgs e)
        {
            PortNumberTextBlock.Visibility = Visibility.Visible;
            EditBtn.Visibility = Visibility.Visible;

            PortNumberTextBox.Visibility = Visibility.Collapsed;
            SaveBtn.Visibility = Visibility.Collapsed;
            CancelBtn.Visibility = Visibility.Collapsed;
            ChangeNotes.Visibility = Visibility.Collapsed;
        }

        #region IDisposable

        /// <summary>
        /// Disposing here stops the refresh timer as the window begins closing.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
            base.OnClosing(e);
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
            _refreshSitesTimer?.Dispose();
        }

        #endregion
    }
}
