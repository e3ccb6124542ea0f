/*
 * Resolves the inheritance chain of a slide, layout or master part, ordered from most specific to
 * least, and exposes each level's part and CommonSlideData. FromSlidelikePart is the only public
 * way to build an instance. It picks the private factory for whichever part the SlidelikePart
 * holds, and each factory fills in the levels above it by following the layout and master links.
 * Levels below the starting part stay null, so the First, Second and Third members shift: a slide
 * gives slide, layout, master; a layout gives layout, master, null; a master gives master, null,
 * null.
 */
using System;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Slides;

internal sealed class SlideContext
{
    /// <summary>
    /// Private, so every instance comes from a factory that has already checked that the chain
    /// above the starting part is complete.
    /// </summary>
    private SlideContext(SlidePart slidePart, SlideLayoutPart slideLayoutPart, SlideMasterPart slideMasterPart)
    {
        SlidePart = slidePart;
        SlideLayoutPart = slideLayoutPart;
        SlideMasterPart = slideMasterPart;
    }

    /// <summary>
    /// A slide must link to a layout, and that layout must link to a master; a missing link throws,
    /// so a context holding a slide always holds all three levels.
    /// </summary>
    private static SlideContext FromSlidePart(SlidePart slidePart)
    {
        if (slidePart == null)
        {
            throw new ArgumentNullException(nameof(slidePart));
        }

        var slideLayoutPart = slidePart.SlideLayoutPart ?? throw new Exception("Cannot get SlideLayoutPart");
        var slideMasterPart = slideLayoutPart.SlideMasterPart ?? throw new Exception("Cannot get SlideMasterPart");

        return new SlideContext(slidePart, slideLayoutPart, slideMasterPart);
    }

    private static SlideContext FromSlideLayoutPart(SlideLayoutPart slideLayoutPart)
    {
        if (slideLayoutPart == null)
        {
            throw new ArgumentNullException(nameof(slideLayoutPart));
        }

        var slideMasterPart = slideLayoutPart.SlideMasterPart ?? throw new Exception("Cannot get SlideMasterPart");

        return new SlideContext(null, slideLayoutPart, slideMasterPart);
    }

    private static SlideContext FromSlideMasterPart(SlideMasterPart slideMasterPart)
    {
        if (slideMasterPart == null)
        {
            throw new ArgumentNullException(nameof(slideMasterPart));
        }

        return new SlideContext(null, null, slideMasterPart);
    }

    public static SlideContext FromSlidelikePart(SlidelikePart slidelikePart)
    {
        if (slidelikePart == null)
        {
            throw new ArgumentNullException(nameof(slidelikePart));
        }

        // Checked in the order slide, layout, master, and the first non-null view decides; a part
        // that exposes none of the three throws below.
        if (slidelikePart.AsSlidePart is SlidePart slidePart)
        {
            return FromSlidePart(slidePart);
        }

        if (slidelikePart.AsSlideLayoutPart is SlideLayoutPart slideLayoutPart)
        {
            return FromSlideLayoutPart(slideLayoutPart);
        }

        if (slidelikePart.AsSlideMasterPart is SlideMasterPart slideMasterPart)
        {
            return FromSlideMasterPart(slideMasterPart);
        }

        throw new Exception("Invalid SlidelikePart instance");
    }

    private SlidePart SlidePart { get; }
    private SlideLayoutPart SlideLayoutPart { get; }
    private SlideMasterPart SlideMasterPart { get; }

    /// <summary>
    /// The cast gives the null-coalescing chain a common type across the three part classes.
    /// </summary>
    public OpenXmlPart FirstPart => (OpenXmlPart)SlidePart ?? (OpenXmlPart)SlideLayoutPart ?? SlideMasterPart;

    public OpenXmlPart SecondPart => SlidePart != null ? SlideLayoutPart : SlideLayoutPart != null ? SlideMasterPart : null;

    public OpenXmlPart ThirdPart => SlidePart != null && SlideLayoutPart != null ? SlideMasterPart : null;

    public CommonSlideData FirstCommonSlideData => SlidePart != null ? SlidePart.Slide.CommonSlideData : SlideLayoutPart != null ? SlideLayoutPart.SlideLayout.CommonSlideData : SlideMasterPart.SlideMaster.CommonSlideData;

    public CommonSlideData SecondCommonSlideData => SlidePart != null ? SlideLayoutPart.SlideLayout.CommonSlideData : SlideLayoutPart != null ? SlideMasterPart.SlideMaster.CommonSlideData : null;

    /// <summary>
    /// Only a slide-based context has a third level, so this is null for layout and master
    /// contexts.
    /// </summary>
    public CommonSlideData ThirdCommonSlideData => SlidePart != null && SlideLayoutPart != null ? SlideMasterPart.SlideMaster.CommonSlideData : null;

    /// <summary>
    /// Lazily yields the CommonSlideData of each level that is present, in slide, layout, master
    /// order, and skips levels whose part or data is absent; a master-only context yields at most
    /// one item.
    /// </summary>
    public IEnumerable<CommonSlideData> AllCommonSlideDatas()
    {
        CommonSlideData commonSlideData = SlidePart?.Slide.CommonSlideData;
        if (commonSlideData != null) yield return commonSlideData;

        commonSlideData = SlideLayoutPart?.SlideLayout.CommonSlideData;
        if (commonSlideData != null) yield return commonSlideData;

        commonSlideData = SlideMasterPart?.SlideMaster.CommonSlideData;
        if (commonSlideData != null) yield return commonSlideData;
    }

    /// <summary>
    /// Returns the most specific level whose CommonSlideData has a Background, so a slide without
    /// one falls back to its layout and then to its master; null when no level has one.
    /// </summary>
    public CommonSlideData FirstCommonSlideDataWithBackground
    {
        get
        {
            CommonSlideData commonSlideData = SlidePart?.Slide.CommonSlideData;
            if (commonSlideData?.Background != null) return commonSlideData;

            commonSlideData = SlideLayoutPart?.SlideLayout.CommonSlideData;
            if (commonSlideData?.Background != null) return commonSlideData;

            commonSlideData = SlideMasterPart?.SlideMaster.CommonSlideData;
            if (commonSlideData?.Background != null) return commonSlideData;

            return null;
        }
    }
}
