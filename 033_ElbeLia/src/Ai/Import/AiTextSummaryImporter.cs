/*
 * Turns summary output into one slide holding a single wrapped text box. Import drops
 * reference-page entries and joins each entry's content lines with newlines. Consecutive entries
 * are separated by one newline, or by two when the entry type changes. The text then goes into a
 * text box inset from the slide edges, and ApplyMasterSlide is a no-op here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Import;

internal sealed class AiTextSummaryImporter(AiImportContext context) : AiImporterBase(context)
{
    protected override string PlayerButtonConfigurationType => "Content";

    public IEnumerable<ISlide> Import(IEnumerable<AiConnectSummaryResponseOutput> summaryResult)
    {
        AiConnectSummaryResponseOutputType? previousType = null;
        StringBuilder builder = new();
        // ToList materialises the filtered entries once before looping. Example: entries
        // A["x","y"], A["z"], B["w"] yield "x\ny\nz\n\nw".
        foreach (AiConnectSummaryResponseOutput output in summaryResult.Where(s => s.Type != AiConnectSummaryResponseOutputType.ReferencePages).ToList())
        {
            // Add two new lines when the output type changes
            if (previousType.HasValue && output.Type != previousType.Value)
            {
                builder.Append("\n\n");
            }
            else if (previousType.HasValue)
            {
                builder.Append("\n");
            }

            // Append the content lines
            builder.Append(string.Join("\n", output.Content));
            previousType = output.Type;
        }

        // Insert the summary text
        ISlide slide = CreateSlide();
        slide.Name = Resources.AiSummaryTitle;
        CreateTextBox(slide).Text = builder.ToString();
        // An empty input, or one holding only reference pages, still returns one slide with empty
        // text.
        return [slide];
    }

    protected override void ApplyMasterSlide(ISlide slide)
    {
        // Do nothing
    }

    private ITextBox CreateTextBox(ISlide slide)
    {
        ITextBox textBox = ShapeFactory.CreateShape<ITextBox>(slide);
        textBox.PlaceholderType = Zaldaren.Enums.PlaceholderType.NotAPlaceholder;
        textBox.WrapText = true;
        RectangleF bounds = new(slide.Location, slide.Size);
        // Negative inflation shrinks the rectangle by 20 on every side, so a 720x540 slide at the
        // origin gives a 680x500 box at (20,20).
        bounds.Inflate(-20, -20);
        textBox.Location = bounds;
        return textBox;
    }
}
