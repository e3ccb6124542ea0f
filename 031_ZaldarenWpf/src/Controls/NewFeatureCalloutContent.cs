/*
 * Extends the badge callout with settings for a paged callout: three more pointer-position
 * visibilities, a content action command, and a pager made of counter text, back and next
 * commands, a back-button visibility and next-button text. As in the base class, every member is a
 * dependency property with a plain wrapper and no callbacks. Paging state is not tracked here;
 * callers supply the counter text and decide what the commands do.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Wpf.Controls
{
    public class NewFeatureCalloutContent : NewBadgeCalloutContent
    {
        /// <summary>
        /// Registered with NewFeatureCalloutContent as owner, so these properties exist only on
        /// this subclass, not on NewBadgeCalloutContent. With the base class's two there are five
        /// pointer-position visibilities, all Collapsed by default and independent of each other.
        /// </summary>
        public static readonly DependencyProperty BottomCalloutVisibilityProperty =
            DependencyProperty.Register(
                nameof(BottomCalloutVisibility),
                typeof(Visibility),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty BottomRightCalloutVisibilityProperty =
            DependencyProperty.Register(
                nameof(BottomRightCalloutVisibility),
                typeof(Visibility),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty TopRightCalloutVisibilityProperty =
            DependencyProperty.Register(
                nameof(TopRightCalloutVisibility),
                typeof(Visibility),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Null by default. Unlike CloseCalloutCommand in the base class, this default is stated in
        /// metadata, though the effective value is the same.
        /// </summary>
        public static readonly DependencyProperty ContentActionCommandProperty =
            DependencyProperty.Register(
                nameof(ContentActionCommand),
                typeof(ICommand),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(null));

        /// <summary>
        /// Collapsed by default, so the pager stays hidden until a caller sets it, even when
        /// commands and counter text are provided.
        /// </summary>
        public static readonly DependencyProperty PagerVisibilityProperty =
            DependencyProperty.Register(
                nameof(PagerVisibility),
                typeof(Visibility),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Empty rather than null by default. The control does no page arithmetic, so callers
        /// format the counter text themselves.
        /// </summary>
        public static readonly DependencyProperty PageCounterTextProperty =
            DependencyProperty.Register(
                nameof(PageCounterText),
                typeof(string),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty BackCommandProperty =
            DependencyProperty.Register(
                nameof(BackCommand),
                typeof(ICommand),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(null));

        /// <summary>
        /// Independent of BackCommand: setting one does not change the other, and the button starts
        /// Collapsed.
        /// </summary>
        public static readonly DependencyProperty BackButtonVisibilityProperty =
            DependencyProperty.Register(
                nameof(BackButtonVisibility),
                typeof(Visibility),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty NextCommandProperty =
            DependencyProperty.Register(
                nameof(NextCommand),
                typeof(ICommand),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(null));

        /// <summary>
        /// Empty by default; like PageCounterText it is plain text with no formatting applied here.
        /// </summary>
        public static readonly DependencyProperty NextButtonTextProperty =
            DependencyProperty.Register(
                nameof(NextButtonText),
                typeof(string),
                typeof(NewFeatureCalloutContent),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// These wrappers are bypassed when bindings or XAML set the properties, so logic belongs
        /// in property metadata callbacks rather than in the setters.
        /// </summary>
        public ICommand ContentActionCommand
        {
            get => (ICommand)(GetValue(ContentActionCommandProperty));
            set => SetValue(ContentActionCommandProperty, value);
        }

        public Visibility BottomCalloutVisibility
        {
            get => (Visibility)(GetValue(BottomCalloutVisibilityProperty));
            set => SetValue(BottomCalloutVisibilityProperty, value);
        }

        public Visibility BottomRightCalloutVisibility
        {
            get => (Visibility)(GetValue(BottomRightCalloutVisibilityProperty));
            set => SetValue(BottomRightCalloutVisibilityProperty, value);
        }

        public Visibility TopRightCalloutVisibility
        {
            get => (Visibility)(GetValue(TopRightCalloutVisibilityProperty));
            set => SetValue(TopRightCalloutVisibilityProperty, value);
        }

        public Visibility PagerVisibility
        {
            get => (Visibility)(GetValue(PagerVisibilityProperty));
            set => SetValue(PagerVisibilityProperty, value);
        }

        public string PageCounterText
        {
            get => (string)(GetValue(PageCounterTextProperty));
            set => SetValue(PageCounterTextProperty, value);
        }

        public ICommand BackCommand
        {
            get => (ICommand)(GetValue(BackCommandProperty));
            set => SetValue(BackCommandProperty, value);
        }

        public Visibility BackButtonVisibility
        {
            get => (Visibility)(GetValue(BackButtonVisibilityProperty));
            set => SetValue(BackButtonVisibilityProperty, value);
        }

        public ICommand NextCommand
        {
            get => (ICommand)(GetValue(NextCommandProperty));
            set => SetValue(NextCommandProperty, value);
        }

        public string NextButtonText
        {
            get => (string)(GetValue(NextButtonTextProperty));
            set => SetValue(NextButtonTextProperty, value);
        }
    }
}
