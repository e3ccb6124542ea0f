/*
 * Wraps either of two blip-fill element types, the Drawing `BlipFill` or the Presentation one
 * aliased as `BlipFillm`, so that callers can read the shared picture-fill data without knowing
 * which type they hold. Each constructor sets exactly one of the two backing properties. Every
 * accessor checks the Drawing element first, then the Presentation one. `FromAnyChild` picks the
 * Presentation element over the Drawing one when a parent holds both.
 */
using System;
using System.Security.AccessControl;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Themes;
using Blip = DocumentFormat.OpenXml.Drawing.Blip;
using BlipFill = DocumentFormat.OpenXml.Drawing.BlipFill;
using BlipFillm = DocumentFormat.OpenXml.Presentation.BlipFill;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using GroupFill = DocumentFormat.OpenXml.Drawing.GroupFill;
using PatternFill = DocumentFormat.OpenXml.Drawing.PatternFill;
using SolidFill = DocumentFormat.OpenXml.Drawing.SolidFill;

namespace ElbeLia.Import.PowerPoint.Fills;

// BlipFill and BlipFillProperties don't share a base class but are similar
// BlipFilllike exposes that they share in a class that can be used in either case
internal class BlipFilllike
{
    /// <summary>
    /// Only direct children are searched, and only the first child of each type counts; null means
    /// the parent has no blip fill of either kind.
    /// </summary>
    public static BlipFilllike FromAnyChild(OpenXmlElement parentElement)
    {
        var blipFillProperties = parentElement.GetFirstChild<BlipFillm>();
        if (blipFillProperties is not null) return new BlipFilllike(blipFillProperties);

        var blipFill = parentElement.GetFirstChild<BlipFill>();
        if (blipFill is not null) return new BlipFilllike(blipFill);

        return null;
    }

    /// <summary>
    /// The cast gives both operands of `??` a common type. Unlike the other accessors, this returns
    /// null rather than throwing when neither element is set.
    /// </summary>
    public TypedOpenXmlCompositeElement BlipFill => (TypedOpenXmlCompositeElement)DrawingBlipFill ?? PresentationBlipFill;
    private BlipFill DrawingBlipFill { get; }
    private BlipFillm PresentationBlipFill { get; }

    public uint? Dpi
    {
        get
        {
            // The throw below is reached only when the instance was built with a null element,
            // because each constructor fills exactly one backing property.
            if (DrawingBlipFill is not null) return DrawingBlipFill.Dpi.Nullable();
            if (PresentationBlipFill is not null) return PresentationBlipFill.Dpi.Nullable();
            throw new Exception("Invalid BlipFilllike instance");
        }
    }

    public bool? RotateWithShape
    {
        get
        {
            if (DrawingBlipFill is not null) return DrawingBlipFill.RotateWithShape.Nullable();
            if (PresentationBlipFill is not null) return PresentationBlipFill.RotateWithShape.Nullable();
            throw new Exception("Invalid BlipFilllike instance");
        }
    }

    public SourceRectangle SourceRectangle
    {
        get
        {
            // Returns the child element itself, so the result is null when the wrapped element has
            // no source rectangle; the same holds for `Blip`.
            if (DrawingBlipFill is not null) return DrawingBlipFill.SourceRectangle;
            if (PresentationBlipFill is not null) return PresentationBlipFill.SourceRectangle;
            throw new Exception("Invalid BlipFilllike instance");
        }
    }

    public Blip Blip
    {
        get
        {
            if (DrawingBlipFill is not null) return DrawingBlipFill.Blip;
            if (PresentationBlipFill is not null) return PresentationBlipFill.Blip;
            throw new Exception("Invalid BlipFilllike instance");
        }
    }

    /// <summary>
    /// Passing null leaves both backing properties null, and every accessor except `BlipFill` then
    /// throws.
    /// </summary>
    public BlipFilllike(BlipFill blipFill)
    {
        this.DrawingBlipFill = blipFill;
    }

    public BlipFilllike(BlipFillm blipFill)
    {
        this.PresentationBlipFill = blipFill;
    }
}
