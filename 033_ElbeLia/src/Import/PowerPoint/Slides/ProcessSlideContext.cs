/*
 * Pairs a slide-like part with the import object that processes it.
 */
namespace ElbeLia.Import.PowerPoint.Slides;

internal record ProcessSlideContext(SlidelikePart SlidelikePart, SlidelikeImport SlidelikeImport);
