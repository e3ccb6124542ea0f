/*
 * Chooses a WPF DataTemplate for a wizard line: SpacerWizardLineItem instances get SpacerTemplate,
 * and anything else, including null, gets NormalTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal.View
{
    internal class TriggerWizardEditorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NormalTemplate { get; set; }

        public DataTemplate SpacerTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is SpacerWizardLineItem)
            {
                return SpacerTemplate;
            }

            return NormalTemplate;
        }
    }
}
