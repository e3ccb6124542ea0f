/*
 * Tracks the run of lines one generator produced inside a shared list, so that run can be appended
 * once and later regenerated in place. Append has to come before Update, which locates the run by
 * its first line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class WizardLineSection
{
    protected List<IWizardLineItem> lines;
    private readonly Func<List<IWizardLineItem>> lineGenerator;

    public WizardLineSection(Func<List<IWizardLineItem>> lineGenerator)
    {
        this.lineGenerator = lineGenerator;
        lines = new List<IWizardLineItem>();
    }

    public virtual bool ShouldUpdate(IWizardLineItem modifiedLineItem)
    {
        return lines.Contains(modifiedLineItem);
    }

    public virtual void Update(IList<IWizardLineItem> sourceLines, int lineIndex, int blockIndex)
    {
        // The start is read before removal. If the section is empty, or its first line is not in
        // sourceLines, IndexOf gives -1, an index a List rejects on Insert.
        var startIndex = sourceLines.IndexOf(lines.FirstOrDefault());
            
        lines.ForEach(item => sourceLines.Remove(item));
        var newLines = lineGenerator.Invoke();

        // Inserting in reverse at one index keeps generator order: new lines A, B and C end up as
        // A, B, C from the old start.
        foreach (var wizardLine in newLines.AsEnumerable().Reverse())
        {
            sourceLines.Insert(startIndex, wizardLine);
        }

        lines = newLines;
    }

    public virtual void Append(IList<IWizardLineItem> sourceLines)
    {
        lines = lineGenerator.Invoke();
        lines.ForEach(sourceLines.Add);
    }
}
