/*
 * Section that refreshes on every change. It appends its lines on the first update when it has
 * none yet, and uses the base update afterwards.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class OptionsWizardLineSection : WizardLineSection
{
    /// <inheritdoc />
    public OptionsWizardLineSection(System.Func<List<IWizardLineItem>> lineGenerator) : base(lineGenerator)
    {
    }

    /// <inheritdoc />
    public override bool ShouldUpdate(IWizardLineItem modifiedLineItem) => true;

    /// <inheritdoc />
    public override void Update(IList<IWizardLineItem> sourceLines, int lineIndex, int blockIndex)
    {
        // With no lines yet there is nothing to replace, so the generated lines are appended
        // instead.
        if (!lines.Any())
        {
            Append(sourceLines);
            return;
        }
        base.Update(sourceLines, lineIndex, blockIndex);
    }
}
