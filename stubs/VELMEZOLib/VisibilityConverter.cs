// Stand-in for VELMEZOLib's VisibilityConverter, which no package registry serves: turns a flag into
// a WPF Visibility.
using System.Windows;

namespace VELMEZOLib.Converters
{
    public static class VisibilityConverter
    {
        /// <summary>
        /// Visible for true, Collapsed for false.
        /// </summary>
        public static Visibility Convert(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
