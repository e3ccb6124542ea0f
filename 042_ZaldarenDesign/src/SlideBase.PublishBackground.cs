using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Player;
using Color = System.Drawing.Color;

namespace Zaldaren.Design;

/// <summary>
/// How the slide's background goes to the player (a solid colour, a native linear gradient, or an
/// exported image) and whether the slide resumes where it was left.
/// </summary>
public abstract partial class SlideBase
{
    /// <summary>
    /// True when the background the player gets lets what is behind show through: a solid colour
    /// or a gradient stop that is not fully opaque (alpha below 100000).
    /// </summary>
    public virtual bool HasTransparentPublishedBackground()
    {
        if (CanPublishSolidBackground() && Appearance.SolidFill.Color.A < 100000)
        {
            return true;
        }

        if (CanPublishGradientBackground())
        {
            return Appearance.GradientFill.Stops.AsReadOnly().Any(stop => stop.Color.A < 100000);
        }

        return false;
    }

    /// <summary>
    /// Gives the player slide its background: a solid fill when the slide has no fill of its own or
    /// none, a native gradient when it is linear at a multiple of 90 degrees, else the exported image.
    /// </summary>
    public void PublishSlideBackground(IPlayerService service, bwSlideBase slide)
    {
        DrawingTheme drawingTheme = slide.DrawingTheme;
        if (CanPublishSolidBackground())
        {
            var fill = new bwFill(GetSolidBackgroundPublishColor(drawingTheme), 90, eFillType.linear);
            slide.Background = new bwBackground(fill);
        }
        else if (CanPublishGradientBackground())
        {
            var fill = new bwFill
            {
                Type = eFillType.linear,
                Rotation = (int)Math.Round(Appearance.GradientFill.Angle),
            };
            IReadOnlyList<IGradientStop> stops = Appearance.GradientFill.Stops.AsReadOnly();

            // Stop positions from 0 to 100 map to 0 to 255; the last stop is always at 255.
            foreach (IGradientStop stop in stops)
            {
                fill.FillItems.Add(new bwColorStop(stop.Color.ToColor(drawingTheme), (int)Math.Round(stop.Position / 100f * 255)));
            }

            if (stops.Count > 0 && stops[stops.Count - 1].Position < 100)
            {
                fill.FillItems.Add(new bwColorStop(stops[stops.Count - 1].Color.ToColor(drawingTheme), 255));
            }

            slide.Background = new bwBackground(fill);
        }
        else
        {
            string bgExport = ExportBackground(service, drawingTheme);

            // The HTML5 image shares the exported file's name with the extension of its format:
            // PNG for a lossless fill, JPEG otherwise.
            string backgroundType = LosslessBackground ? Windows.Forms.Common.DescriptionOfEnum(AssetType.Png) : Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg);
            var html5export = Path.ChangeExtension(bgExport, backgroundType);
            var data = new bwImageData
            {
                Asset = new bwAsset(bwAssetType.Image, null)
                {
                    Url = service.ContentFolderName + "/" + bgExport,
                    Html5Url = service.Html5FolderName + "/" + html5export,
                    Width = Size.Width,
                    Height = Size.Height,
                    FileSize = FileHelper.GetFileSizeSafe(Path.Combine(service.Html5Folder, html5export)) ?? 0
                },
            };

            slide.Background = new bwBackground(data);
        }
    }

    /// <summary>
    /// True when the slide picks up where it was left: always with ResetMode.No, and with
    /// Automatically when a shape on it resumes.
    /// </summary>
    protected virtual bool ShouldResume()
    {
        if (ResetMode == ResetMode.No)
        {
            return true;
        }

        if (ResetMode == ResetMode.Automatically)
        {
            foreach (IShape shape in Shapes)
            {
                if (shape.AlwaysResume || ShouldResumeShape(shape))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private Color GetSolidBackgroundPublishColor(DrawingTheme drawingTheme)
    {
        return Appearance.FillType == FillType.None ? Color.White : Appearance.SolidFill.Color.ToColor(drawingTheme);
    }

    /// <summary>A solid colour stands in for the image only without an overlay and with the layout's fill (Default) or none.</summary>
    private bool CanPublishSolidBackground()
    {
        return Appearance.OverlayFillType == FillType.None && (Appearance.FillType == FillType.Default || Appearance.FillType == FillType.None);
    }

    /// <summary>Only linear gradients at a multiple of 90 degrees without an overlay go to the player natively.</summary>
    private bool CanPublishGradientBackground()
    {
        return Appearance.OverlayFillType == FillType.None && Appearance.FillType == FillType.Gradient && Appearance.GradientFill.Type == GradientType.Linear && Appearance.GradientFill.Angle % 90 == 0;
    }
}
