/*
 * Holds a translated Word table cell's text and, when the cell contains bidi markup, a flow
 * direction derived from its text-direction elements. Text is the cell's InnerText, which is the
 * concatenated text without formatting.
 */
using System;
using System.Linq;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Wordprocessing;
using TextDirection = DocumentFormat.OpenXml.Wordprocessing.TextDirection;

namespace Zaldaren.Globalization.Internal.Word;

internal sealed class LoadableTranslation
{
    public string Text { get; }
    public FlowDirection? FlowDirection { get; }

    public LoadableTranslation(TableCell translatedCell)
    {
        FlowDirection? flowDirection = null;
        // Without a BiDi descendant, the text-direction elements are ignored and FlowDirection
        // stays null.
        if (translatedCell.Descendants<BiDi>().Any())
        {
            // Each mapped value overwrites the previous one, so the last mapped element wins.
            // Unmapped values keep the earlier choice.
            foreach (var textDirection in translatedCell.Descendants<TextDirection>())
            {
                if (textDirection.Val.HasValue)
                {
                    switch (textDirection.Val.Value)
                    {
                        // The first two values map to LeftToRight and the next two to RightToLeft.
                        // All the rotated and 2010 values leave the direction unchanged.
                        case TextDirectionValues.LefToRightTopToBottom:
                            flowDirection = Enums.FlowDirection.LeftToRight;
                            break;
                        case TextDirectionValues.TopToBottomRightToLeft:
                            flowDirection = Enums.FlowDirection.LeftToRight;
                            break;
                        case TextDirectionValues.BottomToTopLeftToRight:
                            flowDirection = Enums.FlowDirection.RightToLeft;
                            break;
                        case TextDirectionValues.LefttoRightTopToBottomRotated:
                            flowDirection = Enums.FlowDirection.RightToLeft;
                            break;
                        case TextDirectionValues.TopToBottomRightToLeftRotated:
                            break;
                        case TextDirectionValues.TopToBottomLeftToRightRotated:
                            break;
                        case TextDirectionValues.LeftToRightTopToBottom2010:
                            break;
                        case TextDirectionValues.TopToBottomRightToLeft2010:
                            break;
                        case TextDirectionValues.BottomToTopLeftToRight2010:
                            break;
                        case TextDirectionValues.LeftToRightTopToBottomRotated2010:
                            break;
                        case TextDirectionValues.TopToBottomRightToLeftRotated2010:
                            break;
                        case TextDirectionValues.TopToBottomLeftToRightRotated2010:
                            break;
                        default:
                            // Any value not listed above throws, which makes construction of the
                            // whole object fail.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        Text = translatedCell.InnerText;
        this.FlowDirection = flowDirection;
    }
}
