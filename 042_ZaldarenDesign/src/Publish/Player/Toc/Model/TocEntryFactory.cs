/*
 * Builds the concrete table-of-contents entry class chosen by the XML element's local name. Any
 * unrecognised name throws NotImplementedException. The method is virtual, so a subclass can add
 * further element types.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

public class TocEntryFactory : ITocEntryFactory
{
    public virtual ITocEntry CreateTocEntry(XElement xelement, IXContext context)
    {
        return xelement.Name.LocalName switch
        {
            TocEntry.LocalName => new TocEntry(xelement, context),
            TocHeaderEntry.LocalName => new TocHeaderEntry(xelement, context),
            "tocSceneEntry" => new TocSceneEntry(xelement, context),
            "tocSlideEntry" => new TocSlideEntry(xelement, context),
            "tocSlideDrawEntry" => new TocSlideDrawEntry(xelement, context),
            _ => throw new NotImplementedException()
        };
    }
}
