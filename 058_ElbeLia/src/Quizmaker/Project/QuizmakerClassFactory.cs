/*
 * Overrides two factory hooks by XML local name. A "sceneLst" element becomes the Quizmaker scene
 * list and a "toc" element becomes the Quizmaker table of contents. Any other element falls
 * through to the base factory's creation.
 */
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quizmaker.Project;

public class QuizmakerClassFactory : exClassFactory
{
    public override IScenes CreateScenes(XElement xelement, IXContext context)
    {
        if (xelement.Name.LocalName == "sceneLst")
        {
            return new QuizmakerScenes(xelement, context);
        }
        return base.CreateScenes(xelement, context);
    }

    public override ITableOfContents CreateTableOfContents(XElement xelement, IXContext context)
    {
        if (xelement.Name.LocalName == "toc")
        {
            return new QuizmakerTableOfContents(xelement, context);
        }
        return base.CreateTableOfContents(xelement, context);

    }
}
