/*
 * Code-behind for a clickable "learn more" label. It holds the help topic to open as a WPF
 * dependency property and exposes upper-cased link text. On click it opens that topic through a
 * help service taken from the application container.
 */
namespace Zaldaren.Triggers.Internal.View
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Autofac;
    using ContainerFactory=Configuration.ContainerFactoryBase;
    using StringExtensions=Wpf.StringExtensions;

    /// <summary>
    /// Interaction logic for LearnMoreLabel.xaml
    /// </summary>
    public partial class LearnMoreLabel
    {
        public LearnMoreLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to TriggerListOverview when the markup sets no id.
        /// </summary>
        public static readonly DependencyProperty InProductContentIdProperty = DependencyProperty.Register("InProductContentId", typeof(InProductContentId), typeof(LearnMoreLabel), new PropertyMetadata(InProductContentId.TriggerListOverview));

        public InProductContentId InProductContentId
        {
            get => (InProductContentId)GetValue(InProductContentIdProperty);
            set => SetValue(InProductContentIdProperty, value);
        }

        /// <summary>
        /// Computed once, when the type is first initialised, so a later change of UI culture does
        /// not alter the text.
        /// </summary>
        public static String LearnMoreText { get; } =
            Windows.Forms.Properties.Resources.LearnMoreDotDotDot.ToUpper(CultureInfo.CurrentUICulture);

        private void LearnMoreLabel_OnClick(object sender, RoutedEventArgs e)
        {
            // Resolved on every click; the container must already be built with IInProductContent
            // registered, or Resolve throws.
            ContainerFactory.Container.Resolve<IInProductContent>().OpenHelpLink(InProductContentId);
        }
    }
}
