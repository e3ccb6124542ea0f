/*
 * A wizard line with no content: it is not a header, create line or optional line, and has no
 * child lines. Its empty title uses Visibility.Hidden, which still reserves layout space.
 */
using System.Collections.Generic;
using System.Windows;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SpacerWizardLineItem : IWizardLineItem
    {
        public bool IsHeader => false;

        public bool IsCreateLine => false;

        public bool IsOptional => false;

        public IEnumerable<ILineItemViewModel> Lines => System.Linq.Enumerable.Empty<ILineItemViewModel>();

        public string Title => string.Empty;

        public Visibility TitleVisibility => Visibility.Hidden;
    }
}
