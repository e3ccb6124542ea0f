using System.Collections.Generic;
using System.Linq;
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Model.Text;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Player;


/// <summary>
///     Represents a block of text. Text is presented as HTML tables, however they are drawn to the target as vectors.
/// </summary>
public sealed class TextBlock
{
    private readonly List<TextElement> textElements = new List<TextElement>();
    private readonly Dictionary<IFontRecordKey, IFontRecord> fontTable = new Dictionary<IFontRecordKey, IFontRecord>();
    private readonly List<LineRecord> lineTable = new List<LineRecord>();
    private readonly List<RectangleRecord> rectTable = new List<RectangleRecord>();
    private readonly List<PlayerText.TextRec> textList = new List<PlayerText.TextRec>();

    private TextRecords textRecords;
    private readonly FontDescriptors fontDescriptors;
    private readonly bwTextData textData;
    private readonly IFonts systemFonts;

    public TextBlock(bwTextData textData, ITextProvider textProvider, PlayerText.Fonts fonts, IFonts systemFonts)
    {
        this.textData = textData;
        this.systemFonts = systemFonts;
        fontDescriptors = new FontDescriptors();
        Parse(textProvider, fonts);
    }

    internal FontDescriptors FontDescriptors => fontDescriptors;

    /// <summary>
    /// Records are filled only when the provider reports that it has text; otherwise all the tables
    /// stay empty and Write outputs only an empty vector container.
    /// </summary>
    private void Parse(ITextProvider textProvider, PlayerText.Fonts fonts)
    {
        // answer from the slide consolidator is whether or not the html element has text children
        if (textProvider.CanProvideText)
        {
            // The records object shares these lists, so whatever ProvideText adds shows up
            // straight away in the tables read below.
            textRecords = new TextRecords(textElements, lineTable, rectTable, fontTable);
            textRecords.Calibration = textProvider.Calibration;

            // callback should fill the records
            textProvider.ProvideText(textRecords);
            // allows the text drawing code to work with the geometry we need
            foreach (TextElement textElement in textElements)
            {
                // If one run fails, for example because its font key is missing from fontTable,
                // only that run is skipped and the other runs still get drawn.
                try
                {
                    PlayerText.TextRec textRecord = new PlayerText.TextRec();
                    IFontRecord font = fontTable[textElement.FontKey];

                    // the terrible truth is, only fonts that are part of the windowsfonts directory allow us to use GDI's
                    // font functions (or GDI+ actually). If the font is not available in the directory, we need to use
                    // another technique. The technique that works with 100% of GDI fonts is to draw them from vectors
                    // as glyphs.
                    string family = font.FontName;
                    // Fonts that are not installed are swapped for the default Unicode font, and
                    // that same family is then stored on the record.
                    if (!systemFonts.IsInstalled(family))
                    {
                        family = Zaldaren.Drawing.Text.Fonts.DefaultUnicodeFont;
                    }

                    FontDescriptor fontData = new FontDescriptor(family, font.CharSet, font.FontStyle,
                        textElement.CodePointsAsList,
                        textElement.Advances, textElement.YOffsets.ToArray(), textElement.ActualCodePoints.ToArray(), textElement.UseGlyphIndex,
                        font.SimulateBold, font.SimulateItalic, font.TagData);

                    fontDescriptors.Add(fontData);

                    //use GDI/GDI+ to load the font right from the windows directory. It is not within the program directory
                    //at this point so GDI+ doesn't know about it yet but that's okay, we'll send the font to the frame
                    //and it will do that work for us.
                    textRecord.Glyphs = fonts.AddFont(fontData);

                    textRecord.ForeColor = textElement.ForeColor;
                    textRecord.BackColor = textElement.BackColor;
                    textRecord.FontName = family;
                    textRecord.CharSet = font.CharSet;
                    textRecord.FontSizePixels = font.FontSizePixels;
                    textRecord.FontStyle = font.FontStyle;
                    textRecord.Bounds = textElement.Bounds;
                    textRecord.Ascent = textElement.Ascent;
                    textRecord.FontHeight = textElement.FontHeight;
                    textRecord.PtRef = textElement.ReferencePoint;
                    textRecord.WordIndices = textElement.WordIndices;
                    textRecord.TextPosition = textElement.TextPosition;
                    textRecord.RefId = textElement.RefId;

                    textList.Add(textRecord);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Writes in a fixed order: rectangles first, then text with its backgrounds, then lines, so
    /// lines are drawn on top of the text.
    /// </summary>
    public void Write(Func<PlayerText.TextRec, string> fontIdFromTextRecord)
    {
        string GetLinkId(PlayerText.TextRec textRecord)
        {
            // A link id is found only when the run has a text position and a RefId. It uses the
            // first link whose range [Start, Start+Length) contains that position.
            if (textRecord.TextPosition != null && !string.IsNullOrEmpty(textRecord.RefId))
            {
                bwLink match = textData.Links?.FirstOrDefault(link =>
                    link.Start <= textRecord.TextPosition && link.Start + link.Length > textRecord.TextPosition);
                if (match != null)
                {
                    return match.Id;
                }
            }
            return null;
        }

        if (textData.VectorText == null)
        {
            textData.VectorText = new bwVectorData();
        }
        bwVectorData container = textData.VectorText;

        foreach (RectangleRecord r in rectTable)
        {
            container.StartSolidFill(r.Color);
            container.DrawRectangle(r.Bounds, r.RefId);
            container.EndFill();
        }

        PlayerText.TextRec? tr = null;
        DrawVectorTextParams vecTextParams = null;

        // Each pass starts a new run group. A record read ahead but not merged in the last pass is
        // carried over in tr and vecTextParams, so the font id is not looked up twice.
        for (int i = 0; i < textList.Count; ++i)
        {
            PlayerText.TextRec record = tr ?? textList[i];
            DrawVectorTextParams recordInfo = vecTextParams ?? new DrawVectorTextParams(fontIdFromTextRecord.Invoke(record), record);

            // try to combine the next few runs into a string and pass to flash in one go
            DrawVectorTextParams merged;
            // Adjacent runs are merged into one DrawVectorText call for as long as MergeWith
            // returns a result. Each merge moves i forward past the run that was taken in.
            do
            {
                // On the last run nothing is read ahead, so MergeWith is given whatever
                // vecTextParams holds at that point.
                if (i + 1 < textList.Count)
                {
                    tr = textList[i + 1];
                    vecTextParams = new DrawVectorTextParams(fontIdFromTextRecord.Invoke(tr.Value), tr.Value);
                }

                merged = recordInfo.MergeWith(vecTextParams);
                if (merged != null)
                {
                    recordInfo = merged;
                    ++i;
                    tr = null;
                    vecTextParams = null;
                }
            } while (merged != null);

            // A background rectangle is drawn only when the merged run has a non-empty back
            // colour, and it is drawn before the text so the text stays visible.
            if (!recordInfo.BackColor.IsEmpty)
            {
                container.StartSolidFill(recordInfo.BackColor);
                container.DrawRectangle(recordInfo.Bounds);
                container.EndFill();
            }

            // linkId
            // refid
            container.DrawVectorText(recordInfo.FontIndex, recordInfo.FontScale, recordInfo.ForeColor, new[] { recordInfo.TextRun },
                recordInfo.Glyphs, recordInfo.WordIndices, recordInfo.Bounds, GetLinkId(record), record.RefId);
        }

        foreach (LineRecord r in lineTable)
        {
            container.StartSolidFill(r.Color);
            container.DrawRectangle(r.Bounds, r.RefId);
            container.EndFill();
        }
    }
}
