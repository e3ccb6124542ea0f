/*
 * Holds a marker's editable text, HTML plus font family, size, weight and source checksum, and
 * copies it into outgoing marker message data.
 */
using System;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

internal sealed class ThreeSixtyDegreeMediaMarkerTextElement :
    IThreeSixtyDegreeMediaMarkerTextElement
{
    private readonly IThreeSixtyDegreeMediaMarker parentMarker;
    private readonly Func<MarkerMessageData, MarkerMessageDataPanelElement>
        getTargetElement;

    public string Html { get; set; }

    public string FontFamily { get; set; }

    public float? FontSize { get; set; }

    public string FontWeight { get; set; }

    public string SourceCheckSum { get; set; }

    internal ThreeSixtyDegreeMediaMarkerTextElement(
        IThreeSixtyDegreeMediaMarker parentMarker,
        Func<MarkerMessageData, MarkerMessageDataPanelElement> getTargetElement)
    {
        this.parentMarker = parentMarker;
        this.getTargetElement = getTargetElement;
    }

    /// <summary>
    /// The delegate picks which panel element of the message receives the values; every field is
    /// written as is, so null values overwrite what the message held.
    /// </summary>
    public void ApplyTextChanges(MarkerMessageData data)
    {
        MarkerMessageDataPanelElement messageInfo = getTargetElement(data);
        messageInfo.InnerHtml = Html;
        messageInfo.Style.FontFamily = FontFamily;
        messageInfo.Style.FontSize = FontSize;
        messageInfo.Style.FontWeight = FontWeight;
        messageInfo.Style.SourceCheckSum = SourceCheckSum;
    }
}
