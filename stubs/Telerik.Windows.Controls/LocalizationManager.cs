// Stand-in for the Telerik WPF controls, which can't be had: holds the culture and strings that
// the controls' own texts would be read from.
using System.Globalization;
using System.Resources;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The culture and resources of the controls' texts.
    /// </summary>
    public class LocalizationManager
    {
        /// <summary>
        /// Gets or sets the default culture.
        /// </summary>
        public static CultureInfo DefaultCulture { get; set; }

        /// <summary>
        /// Gets or sets the current manager.
        /// </summary>
        public static LocalizationManager Manager { get; set; }

        /// <summary>
        /// Gets or sets the resources that the texts are read from.
        /// </summary>
        public ResourceManager ResourceManager { get; set; }

        /// <summary>
        /// Gets or sets the culture of the texts.
        /// </summary>
        public CultureInfo Culture { get; set; }
    }
}
