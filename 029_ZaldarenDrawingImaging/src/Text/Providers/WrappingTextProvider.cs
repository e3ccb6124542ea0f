/*
 * Merges text from several providers into one TextRecords store and serves it as a single
 * provider. WrapProvider keeps the first wrapped provider's calibration and lets each provider
 * that has text fill the store; ProvideText then copies the store into a target.
 */
using System.Linq;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Model.Text;

namespace Zaldaren.Drawing.Imaging.Text.Providers;

public class WrappingTextProvider : InfiniteLifetimeMarshalByRefObject, ITextProvider
{
    private TextRecords textRecords;

    private float? calibration;

    public WrappingTextProvider() =>
        this.textRecords = new TextRecords();


    /// <summary>
    /// True as soon as any of the four collections holds an entry.
    /// </summary>
    public bool CanProvideText =>
        this.textRecords.TextElements.Any() ||
        this.textRecords.LineRecords.Any() ||
        this.textRecords.RectangleRecords.Any() ||
        this.textRecords.FontRecords.Any();


    /// <summary>
    /// Reading this before any provider has been wrapped throws, because the nullable has no value.
    /// </summary>
    public float Calibration => this.calibration.Value;


    public void ProvideText(ITextRecords textRecords)
    {
        // Appends after whatever the target already holds; existing entries are kept.
        foreach (var textElement in this.textRecords.TextElements)
            textRecords.TextElements.Add(textElement);

        foreach (var lineRecord in this.textRecords.LineRecords)
            textRecords.LineRecords.Add(lineRecord);

        foreach (var rectangleRecord in this.textRecords.RectangleRecords)
            textRecords.RectangleRecords.Add(rectangleRecord);

        // A key already held by the target is overwritten with the gathered record.
        foreach (var fontRecordId in this.textRecords.FontRecords.Keys)
            textRecords.FontRecords[fontRecordId] = this.textRecords.FontRecords[fontRecordId];
    }

    public void WrapProvider(ITextProvider provider)
    {
        // Only the first provider's calibration is kept; later ones are ignored.
        if (!this.calibration.HasValue)
            this.calibration = provider.Calibration;

        if (provider.CanProvideText)
            provider.ProvideText(this.textRecords);
    }
}
