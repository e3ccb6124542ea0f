using System.Xml.Linq;
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.Document;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Design
{
    /// <summary>
    /// Builds the design model's objects from their saved XML elements, by the element's local name
    /// (the name each class writes). A product's factory derives from it, adds its own names and
    /// hands the rest to these; every method returns null for a name it does not know.
    /// </summary>
    public class ClassFactory : IClassFactory
    {
        /// <summary>
        /// Any object of a list or value read through the context: each kind's method in turn, so a
        /// derived factory's names are used here too.
        /// </summary>
        public virtual object CreateInstance(XElement xelement, IXContext context)
        {
            return CreateSlide(xelement, context) ??
                   CreateSubSlideInstance(xelement, context) ??
                   CreateShape(xelement, context) ??
                   CreateTrigger(xelement, context) ??
                   CreateTimeLayerContextInstance(xelement, context) ??
                   CreateScene(xelement, context) ??
                   CreateScenes(xelement, context) ??
                   CreateSubSlides(xelement, context) ??
                   CreateVariable(xelement, context) ??
                   CreateVariables(xelement, context) ??
                   CreateTable(xelement, context) ??
                   CreateTableOfContents(xelement, context) ??
                   CreatePropertyBagItem(xelement, context) ??
                   CreateModelItem(xelement, context) ??
                   CreateShapeRenderer(xelement, context);
        }

        public virtual ITimeLayerContext CreateTimeLayerContext(ITimeLayerContextCollection contexts) => new TimeLayerContext(contexts);

        protected virtual ITimeLayerContext CreateTimeLayerContextInstance(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName switch
            {
                "tmCtx" => new TimeLayerContext(xelement, context),
                "fxdDurTmCtx" => new FixedDurationTimeLayerContext(xelement, context),
                "txtTmCtx" => new TextBoxTimeLayerContext(xelement, context),
                "paraTmCtx" => new ParagraphTimeLayerContext(xelement, context),
                "sndTmCtx" => new SoundTimeLayerContext(xelement, context),
                "vidTmCtx" => new VideoTimeLayerContext(xelement, context),
                _ => null
            };
        }

        protected virtual object CreateSubSlideInstance(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName == SubSlide.LocalName ? new SubSlide(xelement, context) : null;
        }

        protected virtual ISubSlides CreateSubSlides(XElement xelement, IXContext context) => null;

        public virtual ITriggerBase CreateTrigger(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName switch
            {
                Trigger.LocalName => new Trigger(xelement, context),
                HyperLinkTrigger.LocalName => new HyperLinkTrigger(xelement, context),
                _ => null
            };
        }

        public virtual IShapeRenderer CreateShapeRenderer(XElement xelement, IXContext context) => ShapeRendererFactory.Create(xelement, context);

        /// <summary>A plain scene writes its type's name.</summary>
        public virtual IScene CreateScene(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName == nameof(Scene) ? SceneFactory.CreateScene(xelement, context) : null;
        }

        public virtual IScenes CreateScenes(XElement xelement, IXContext context) => null;

        /// <summary>A plain slide writes its type's name.</summary>
        public virtual ISlide CreateSlide(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName == nameof(Slide) ? new Slide(xelement, context) : null;
        }

        public virtual IShape CreateShape(XElement xelement, IXContext context) => ShapeFactory.Create(xelement, context);

        public virtual IXSerializable CreatePropertyBagItem(XElement xelement, IXContext context) => null;

        public virtual object CreateTable(XElement xelement, IXContext context) => null;

        public virtual ITableOfContents CreateTableOfContents(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName == TableOfContents.LocalName ? new TableOfContents(xelement, context) : null;
        }

        public virtual IVariable CreateVariable(XElement xelement, IXContext xStreamingContext)
        {
            return xelement.Name.LocalName == Variable.LocalName ? new Variable(xelement, xStreamingContext) : null;
        }

        public virtual IVariables CreateVariables(XElement xelement, IXContext xStreamingContext)
        {
            return xelement.Name.LocalName == "varLst" ? new Variables(xelement, xStreamingContext) : null;
        }

        /// <summary>
        /// The other model objects that lists and values read through the context: a theme's
        /// masters and their layouts, emphasis animations, guides and hyperlinks.
        /// </summary>
        private static object CreateModelItem(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName switch
            {
                MasterSlide.LocalName => new MasterSlide(xelement, context),
                "layout" => new Layout(xelement, context),
                HorizontalGuide.LocalName => new HorizontalGuide(xelement, context),
                VerticalGuide.LocalName => new VerticalGuide(xelement, context),
                TextHyperlink.LocalName => new TextHyperlink(xelement, context),
                Hyperlink.LocalName => new Hyperlink(xelement, context),
                _ => EmphasisAnimationFactory.CreateEmphasisAnimation(xelement, context)
            };
        }
    }
}
