using System.Windows;
using System.Windows.Controls;
using Autofac;
using Zaldaren.Configuration;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// The "Learn more" link of a dialog: a button that opens the help content its
    /// InProductContentId names.
    /// </summary>
    public class LearnMoreLabel : Button
    {
        public static readonly DependencyProperty InProductContentIdProperty = DependencyProperty.Register(
            nameof(InProductContentId), typeof(InProductContentId), typeof(LearnMoreLabel), new PropertyMetadata(default(InProductContentId)));

        public InProductContentId InProductContentId
        {
            get => (InProductContentId)GetValue(InProductContentIdProperty);
            set => SetValue(InProductContentIdProperty, value);
        }

        protected override void OnClick()
        {
            base.OnClick();
            ContainerFactoryBase.Container.Resolve<IInProductContent>().OpenHelpLink(InProductContentId);
        }
    }
}
