/*
 * Declares the bindable settings of a badge callout: badge type and text, a title, a learn-more
 * label with its text, visibility and content id, two pointer-position visibilities and a close
 * command. Every member is a dependency property with a plain CLR wrapper. None has a change
 * callback or coercion, so the class only stores values and runs no logic when they change.
 * NewFeatureCalloutContent derives from it and inherits all of these.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Model;

namespace Zaldaren.Wpf.Controls
{
    public class NewBadgeCalloutContent : ContentControl
    {
        /// <summary>
        /// The enum and Visibility properties all have non-null defaults, so their wrapper casts
        /// never unbox null.
        /// </summary>
        public static readonly DependencyProperty BadgeTypeProperty =
            DependencyProperty.Register(
                nameof(BadgeType),
                typeof(FeatureBadgeType),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata(FeatureBadgeType.New));

        public static readonly DependencyProperty BadgeTextProperty =
            DependencyProperty.Register(
                nameof(BadgeText),
                typeof(string),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata("new"));

        /// <summary>
        /// Defaults to the literal "Title" until a caller provides text.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                nameof(Title),
                typeof(string),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata("Title"));

        /// <summary>
        /// The default text is read from the resource class once, when this type's static fields
        /// are initialised. A later change of UI culture does not alter the default; set the
        /// property to get a different text.
        /// </summary>
        public static readonly DependencyProperty LearnMoreLabelTextProperty =
            DependencyProperty.Register(
                nameof(LearnMoreLabelText),
                typeof(string),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata(global::Zaldaren.Resources.Properties.Resources.LearnMoreDotDotDot));

        public static readonly DependencyProperty InProductContentIdProperty =
            DependencyProperty.Register(
                nameof(InProductContentId),
                typeof(InProductContentId),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata(InProductContentId.NewDevExperience));

        /// <summary>
        /// Collapsed by default, so the learn-more label stays hidden until a caller sets this,
        /// whatever LearnMoreLabelText holds.
        /// </summary>
        public static readonly DependencyProperty LearnMoreLabelVisibilityProperty =
            DependencyProperty.Register(
                nameof(LearnMoreLabelVisibility),
                typeof(Visibility),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The two pointer-position visibilities are independent and both start Collapsed; nothing
        /// here stops both being Visible at once.
        /// </summary>
        public static readonly DependencyProperty TopLeftCalloutVisibilityProperty =
            DependencyProperty.Register(
                nameof(TopLeftCalloutVisibility),
                typeof(Visibility),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty LeftTopCalloutVisibilityProperty =
            DependencyProperty.Register(
                nameof(LeftTopCalloutVisibility),
                typeof(Visibility),
                typeof(NewBadgeCalloutContent),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Registered without metadata, so the default is null and consumers must cope with no
        /// command being set.
        /// </summary>
        public static readonly DependencyProperty CloseCalloutCommandProperty =
            DependencyProperty.Register(
                nameof(CloseCalloutCommand),
                typeof(ICommand),
                typeof(NewBadgeCalloutContent));

        /// <summary>
        /// WPF bindings, styles and XAML set values through SetValue directly and skip these
        /// wrappers. Logic added to a setter would not run for them; a property-changed callback in
        /// the metadata would.
        /// </summary>
        public FeatureBadgeType BadgeType
        {
            get => (FeatureBadgeType)(GetValue(BadgeTypeProperty));
            set => SetValue(BadgeTypeProperty, value);
        }

        public string BadgeText
        {
            get => (string)(GetValue(BadgeTextProperty));
            set => SetValue(BadgeTextProperty, value);
        }

        public string Title
        {
            get => (string)(GetValue(TitleProperty));
            set => SetValue(TitleProperty, value);
        }

        public string LearnMoreLabelText
        {
            get => (string)(GetValue(LearnMoreLabelTextProperty));
            set => SetValue(LearnMoreLabelTextProperty, value);
        }

        public InProductContentId InProductContentId
        {
            get => (InProductContentId)(GetValue(InProductContentIdProperty));
            set => SetValue(InProductContentIdProperty, value);
        }

        public Visibility LearnMoreLabelVisibility
        {
            get => (Visibility)(GetValue(LearnMoreLabelVisibilityProperty));
            set => SetValue(LearnMoreLabelVisibilityProperty, value);
        }

        public Visibility TopLeftCalloutVisibility
        {
            get => (Visibility)(GetValue(TopLeftCalloutVisibilityProperty));
            set => SetValue(TopLeftCalloutVisibilityProperty, value);
        }

        public Visibility LeftTopCalloutVisibility
        {
            get => (Visibility)(GetValue(LeftTopCalloutVisibilityProperty));
            set => SetValue(LeftTopCalloutVisibilityProperty, value);
        }

        public ICommand CloseCalloutCommand
        {
            get => (ICommand)(GetValue(CloseCalloutCommandProperty));
            set => SetValue(CloseCalloutCommandProperty, value);
        }
    }
}
