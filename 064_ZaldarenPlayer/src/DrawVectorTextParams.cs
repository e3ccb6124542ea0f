/*
 * Turns one text record into the parameters for drawing vector text, and joins neighbouring runs.
 * The constructor reads the record's font metrics through a GDI font to fill in ascent and height
 * when the record lacks them. It then builds the run header and converts each glyph's advance and
 * vertical offset from player units to pixels. MergeWith combines this run with the next one when
 * both sit on the same line with the same style, and returns null otherwise.
 */
using System;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Player;

internal class DrawVectorTextParams
{
    /// <summary>
    /// Used only by the object initializer in MergeWith.
    /// </summary>
    private DrawVectorTextParams()
    { }

    public DrawVectorTextParams(string fontIndex, PlayerText.TextRec textRecord)
    {
        // max DIU width and height/descent
        float fontSize = (float)DeviceIndependentUnit.Convert(Math.Abs(textRecord.FontSizePixels)).FromPixels().ToPoints();

        OUTLINETEXTMETRIC olm;
        // The font lives only long enough to read its outline metrics and is disposed before any
        // value is used.
        using (Drawing.Text.GdiFont font = new(textRecord.FontName, fontSize, textRecord.FontStyle,
                   1,
                   Zaldaren.Drawing.Text.FontQuality.AntiAliasedClaerType,
                   MapMode.Text,
                   Drawing.Text.FontPrecision.TrueType,
                   null))
        {
            olm = font.GetOutlineTextMetrics(textRecord.FontStyle);
        }

        float ascent = (float)DeviceIndependentUnit.Convert(MapMode.Text, MapMode.Text, olm.otmTextMetrics.tmAscent);
        float height = (float)DeviceIndependentUnit.Convert(MapMode.Text, MapMode.Text, olm.otmTextMetrics.tmHeight);
        float defaultExtLeading =
            (float)DeviceIndependentUnit.Convert(MapMode.Text, MapMode.Text, olm.otmTextMetrics.tmInternalLeading);

        // A record without its own ascent takes the measured font ascent, so its baseline depends
        // on the installed font's metrics.
        float baseline = textRecord.PtRef.Y + (textRecord.Ascent ?? ascent);
        // Without a stored font height, cell height minus internal leading is used, e.g. 19 − 3 =
        // 16 pixels, which is then converted to points.
        float fh = (float)DeviceIndependentUnit.Convert(textRecord.FontHeight ?? (height - defaultExtLeading)).FromPixels()
            .ToPoints();

        FontIndex = fontIndex;
        // For example, a font height of 24 points gives a scale of 0.02.
        FontScale = fh / 12F / 100F;
        ForeColor = textRecord.ForeColor;
        BackColor = textRecord.BackColor;
        // The character count equals the glyph count, so one glyph stands for one character when
        // runs are merged.
        TextRun = new VECTOR_NEWLINE(textRecord.Glyphs.Count, textRecord.Bounds.X, baseline, textRecord.Bounds.Width,
            textRecord.Bounds.Height);
        WordIndices = textRecord.WordIndices;
        Bounds = textRecord.Bounds;
        RefId = textRecord.RefId;
        Glyphs = new VECTOR_GLYPH[textRecord.Glyphs.Count];
        for (int i = 0; i < textRecord.Glyphs.Count; i++)
        {
            PlayerText.GlyphEntry glyph = textRecord.Glyphs[i];
            Glyphs[i] = new VECTOR_GLYPH(PlayerUnits.PlayerUnitsToPixels(glyph.Advance), glyph.Index, glyph.Code,
                PlayerUnits.PlayerUnitsToPixels(glyph.YOffset));
        }
    }

    public string FontIndex { get; set; }

    public float FontScale { get; set; }

    public System.Drawing.Color ForeColor { get; set; }

    public System.Drawing.Color BackColor { get; set; }

    public VECTOR_NEWLINE TextRun { get; set; }

    public VECTOR_GLYPH[] Glyphs { get; set; }

    public int[] WordIndices { get; set; }

    public System.Drawing.RectangleF Bounds { get; set; }

    public string RefId { get; set; }

    public DrawVectorTextParams MergeWith(DrawVectorTextParams nextDviParams)
    {
        if (nextDviParams == null)
        {
            return null;
        }

        // Runs merge only if they share top and bottom and this run's right edge equals the next
        // one's left edge exactly as floats. Font, scale, colors, baseline, height and RefId must
        // also all match.
        if (!(Bounds.Top == nextDviParams.Bounds.Top
              && Bounds.Bottom == nextDviParams.Bounds.Bottom
              && Bounds.Right == nextDviParams.Bounds.Left
              && FontIndex == nextDviParams.FontIndex
              && FontScale == nextDviParams.FontScale
              && ForeColor == nextDviParams.ForeColor
              && BackColor == nextDviParams.BackColor
              && TextRun.ypos == nextDviParams.TextRun.ypos
              && TextRun.height == nextDviParams.TextRun.height
              && RefId == nextDviParams.RefId))
        {
            return null;
        }

        var run = new VECTOR_NEWLINE(TextRun.charcount + nextDviParams.TextRun.charcount
            , TextRun.xpos
            , TextRun.ypos
            , TextRun.width + nextDviParams.TextRun.width
            , TextRun.height);
        // This rewrites the argument's WordIndices in place, shifting them past this run's
        // characters: with 5 characters here, [0, 3] becomes [5, 8].
        nextDviParams.WordIndices = nextDviParams.WordIndices == null
            ? null
            : nextDviParams.WordIndices.Select(i => i + TextRun.charcount).ToArray();
        // If only one side has word indices, those are used alone; if both are null, the result is
        // null.
        var wordIndices = WordIndices == null
            ? nextDviParams.WordIndices
            : WordIndices.Concat(nextDviParams.WordIndices ?? Array.Empty<int>()).ToArray();
        // The merged run keeps this run's start and font, sums widths and character counts, and
        // joins both glyph arrays in order.
        return new DrawVectorTextParams
        {
            FontIndex = FontIndex,
            FontScale = FontScale,
            ForeColor = ForeColor,
            BackColor = BackColor,
            TextRun = run,
            Glyphs = Glyphs.Concat(nextDviParams.Glyphs).ToArray(),
            WordIndices = wordIndices,
            Bounds = System.Drawing.RectangleF.Union(Bounds, nextDviParams.Bounds),
            RefId = RefId
        };
    }
}
