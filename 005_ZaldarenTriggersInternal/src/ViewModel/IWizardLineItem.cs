/*
 * Describes one wizard section: its title and title visibility, flags for header, create line and
 * optional, and the line view models it shows.
 */
using System.Collections.Generic;
using System.Windows;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IWizardLineItem
    {
        string Title { get; }

        bool IsHeader { get; }

        bool IsCreateLine { get; }

        bool IsOptional { get; }

        Visibility TitleVisibility { get; }

        IEnumerable<ILineItemViewModel> Lines { get; }
    }
}
