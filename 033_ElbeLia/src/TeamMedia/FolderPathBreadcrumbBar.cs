/*
 * Toolbar used as a folder path breadcrumb bar, with two dependency properties for a menu element
 * and fixed text.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.TeamMedia
{
    internal class FolderPathBreadcrumbBar : ToolBar
    {
        /// <summary>
        /// MenuElement is registered under a literal name and has no CLR wrapper, so it is reached
        /// only through GetValue, SetValue or bindings.
        /// </summary>
        public static readonly DependencyProperty MenuElementProperty = DependencyProperty.Register("MenuElement", typeof(FrameworkElement), typeof(FolderPathBreadcrumbBar), new PropertyMetadata());
        public static readonly DependencyProperty FixedContentProperty = DependencyProperty.Register(nameof(FixedContent), typeof(string), typeof(FolderPathBreadcrumbBar), new PropertyMetadata());

        public string FixedContent
        {
            get => (string)GetValue(FixedContentProperty);
            set => SetValue(FixedContentProperty, value);
        }
    }
}
