// Stand-in for the maker's WPF library TELTATRA.PresentationCore, which can't be had: it has no
// theme to load, so WPF's own look stays.
namespace TELTATRA.PresentationCore.Resources
{
    /// <summary>
    /// Loads the product's theme.
    /// </summary>
    public class Win911ThemeManager
    {
        /// <summary>
        /// Gets the one instance.
        /// </summary>
        public static Win911ThemeManager Singleton { get; } = new Win911ThemeManager();

        /// <summary>
        /// Initializes the theme; with no theme to load, this leaves WPF's own look in place and
        /// the two options, which pick among the product's themes, are not read.
        /// </summary>
        public void InitializeTheme(bool firstOption, bool secondOption)
        {
        }
    }
}
