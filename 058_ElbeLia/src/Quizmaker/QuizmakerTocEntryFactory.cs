/*
 * Creates TOC entries from XML. Elements whose local name matches the Quizmaker slide entry's
 * element name become that type, and every other element goes to the base factory.
 */
using System.Xml.Linq;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quizmaker;

public sealed class QuizmakerTocEntryFactory : TocEntryFactory
{
    public override ITocEntry CreateTocEntry(XElement xelement, IXContext context)
    {
        if (xelement.Name.LocalName == QuizmakerTocSlideEntry.LocalName)
        {
            return new QuizmakerTocSlideEntry(xelement, context);
        }
        return base.CreateTocEntry(xelement, context);
    }
}
