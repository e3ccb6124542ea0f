/*
 * Disposable template project with separate 4:3 and 16:9 variants. Each variant gives slides, font
 * faces, a feature manifest and thumbnails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model;

namespace ElbeLia.Packaging.Templates.Model;

internal interface IMultipleAspectRatioTemplateProject : IDisposable
{
    /// <summary>
    /// Slides and thumbnails come as indexable lists, while font faces and feature manifests are
    /// plain sequences.
    /// </summary>
    IList<ITemplateSlide> GetFourThreeSlides();
    IList<ITemplateSlide> GetSixteenNineSlides();
    IEnumerable<string> GetFourThreeFontFaces();
    IEnumerable<string> GetSixteenNineFontFaces();
    IEnumerable<string> GetFourThreeFeatureManifest();
    IEnumerable<string> GetSixteenNineFeatureManifest();
    IList<Image> GetFourThreeThumbnails();
    IList<Image> GetSixteenNineThumbnails();
}
