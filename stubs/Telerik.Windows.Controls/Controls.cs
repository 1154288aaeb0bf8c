// Stand-in for the Telerik WPF controls, which can't be had: plain WPF controls under Telerik's
// names and XAML namespace, with only the members that the configurator uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shows its content, disabled while <see cref="IsBusy" /> is true.
    /// </summary>
    public class RadBusyIndicator : ContentControl
    {
        private bool _isBusy;

        /// <summary>
        /// Gets or sets whether the content is busy.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                if (Content is UIElement content)
                {
                    content.IsEnabled = !value;
                }
            }
        }
    }

    /// <summary>
    /// A text box.
    /// </summary>
    public class RadWatermarkTextBox : TextBox
    {
    }

    /// <summary>
    /// A button.
    /// </summary>
    public class RadPathButton : Button
    {
    }

    /// <summary>
    /// A list box.
    /// </summary>
    public class RadListBox : ListBox
    {
    }
}
