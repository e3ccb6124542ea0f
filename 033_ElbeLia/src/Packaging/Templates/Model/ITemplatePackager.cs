/*
 * Packages the 4:3 and 16:9 slide lists into one destination path.
 */
using Zaldaren.Model;
using System.Collections.Generic;

namespace ElbeLia.Packaging.Templates.Model;

internal interface ITemplatePackager
{
    void Package(
        IList<ITemplateSlide> fourThreeSlides,
        IList<ITemplateSlide> sixteenNineSlides,
        string destinationPath);
}
