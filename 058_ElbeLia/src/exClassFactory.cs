/*
 * Turns serialized XML elements into the program's object model by overriding the base factory's
 * per-kind creation hooks, choosing each type from the element's local name alone, so namespaces
 * are ignored and matching is exact and case-sensitive. Most hooks handle their own names and pass
 * anything else to the base implementation, but the scene, scene-list, sub-slide-list and table
 * hooks return null for names they do not know. Shape creation goes to exShapeFactory first, and
 * generic instance creation tries the base first, then a recording, then a quiz.
 */
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Recording;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Controls.Dials;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shapes.Simple.Buttons;
using ElbeLia.Slides;
using ElbeLia.SubFrame;
using ElbeLia.Timeline.Model;
using ElbeLia.Timeline.View.Layers;
using ElbeLia.Triggers;
using Zaldaren.Timeline.Interfaces.Model;

namespace ElbeLia
{
    public class exClassFactory : ClassFactory
    {
        public override object CreateInstance(XElement xelement, IXContext context)
        {
            // The ?? chain stops at the first non-null result, so the base factory gets first
            // claim on every element; "rec", "quiz" and "qm-quiz" are only reached when it returns
            // null, and null comes back if no step matches.
            return base.CreateInstance(xelement, context) ??
                   CreateRecording(xelement, context) ??
                   CreateQuiz(xelement, context);
        }

        public override ISlide CreateSlide(XElement xelement, IXContext context)
        {
            // "sld" is claimed here as exZoomPanSlideBase, so the base CreateSlide never receives
            // it; only names missing from this list fall through.
            return xelement.Name.LocalName switch
            {
                "exSld" => new exSlideBase(xelement, context),
                "sld" => new exZoomPanSlideBase(xelement, context),
                "bankSld" => new QuestionBankSlide(xelement, context),
                "actSld" => new ActionSlide(xelement, context),
                "recSld" => new exRecordingSlide(xelement, context),
                "msgSld" => new MessageSlide(xelement, context),
                "vidSld" => new VideoSlide(xelement, context),
                _ => base.CreateSlide(xelement, context)
            };
        }

        public override IScene CreateScene(XElement xelement, IXContext context)
        {
            // Any name other than "scene" yields null with no fallback to the base hook, unlike
            // CreateSlide.
            return xelement.Name.LocalName == "scene"
                ? new SimulationScene(xelement, context)
                : null;
        }

        public override IScenes CreateScenes(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName == "sceneLst"
                ? new StorylineScenes(xelement, context)
                : null;
        }

        public override IShapeRenderer CreateShapeRenderer(XElement xelement, IXContext context)
        {
            // Several names here, such as "slider" and "tab", are also shape names in
            // exShapeFactory; which object gets built depends on whether the renderer hook or the
            // shape hook is called.
            return xelement.Name.LocalName switch
            {
                "intrHdrNavBtn" => new InteractionHeaderNavButtonRenderer(xelement, context),
                "intrHdr" => new InteractionHeaderShapeRenderer(xelement, context),
                "slider" => new SliderShapeRenderer(xelement, context),
                "tab" => new TabShapeRenderer(xelement, context),
                "tabsIntr" => new TabsInteractionRenderer(xelement, context),
                _ => base.CreateShapeRenderer(xelement, context)
            };
        }

        protected override ITimeLayerContext CreateTimeLayerContextInstance(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName switch
            {
                "actSubTmCtx" => new SubFrame.ActionSubFrameTimeLayerContext(xelement, context),
                "mouseTmCtx" => new Shapes.MouseCursorShape.MouseCursorTimeLayerContext(xelement, context),
                "zoomTmCtx" => new ZoomPanTimeLayerContext(xelement, context),
                "flashVidTmCtx" => new FlashbackVideoTimeLayerContext(xelement, context),
                _ => base.CreateTimeLayerContextInstance(xelement, context)
            };
        }

        protected override object CreateSubSlideInstance(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName switch
            {
                "feedBackLayer" => new FeedbackSubSlide(xelement, context),
                "resultSldLayer" => new ResultSubSlide(xelement, context),
                "TabSldLayer" => new TabSubSlide(xelement, context),
                _ => base.CreateSubSlideInstance(xelement, context)
            };
        }

        protected override ISubSlides CreateSubSlides(XElement xelement, IXContext context)
        {
            // Only "archivedFeedbackLayerLst" produces a SubSlides collection; other names return
            // null instead of reaching the base hook.
            return xelement.Name.LocalName == "archivedFeedbackLayerLst"
                ? new SubSlides(xelement, context)
                : null;
        }

        public override Zaldaren.Design.Triggers.ITriggerBase CreateTrigger(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName switch
            {
                "printResultsTrig" => new PrintQuizResultsTrigger(xelement, context),
                "reviewQuizTrig" => new ReviewQuizTrigger(xelement, context),
                "resetQuizTrig" => new ResetQuizTrigger(xelement, context),
                "gotoFirstInQuizTrig" => new GotoFirstSlideInQuizTrigger(xelement, context),
                "textEntryTrig" => new TextEntryBaseTrigger(xelement, context),
                "submitQuizTrig" => new SubmitQuizTrigger(xelement, context),
                _ => base.CreateTrigger(xelement, context)
            };
        }

        public override IShape CreateShape(XElement xelement, IXContext context)
        {
            // Calling exShapeFactory.Create also runs its static constructor on first use; the
            // base shape factory is consulted only when that switch returns null for an unknown
            // name.
            return exShapeFactory.Create(xelement, context) ?? base.CreateShape(xelement, context);
        }

        /// <summary>
        /// Step in the CreateInstance chain; returns null for every name except "rec" so the chain
        /// moves on to the quiz step.
        /// </summary>
        private static object CreateRecording(XElement xelement, IXContext context)
        {
            if (xelement.Name.LocalName != "rec")
            {
                return null;
            }
            
            return new OldRecording(xelement, context);
        }

        private static object CreateQuiz(XElement xelement, IXContext context)
        {
            // Unknown names map to null rather than to a base call, so CreateInstance returns null
            // for an element that no step recognises.
            return xelement.Name.LocalName switch
            {
                "quiz" => new Quiz.Quiz(xelement, context),
                "qm-quiz" => new QuizmakerQuiz(xelement, context),
                _ => null
            };
        }

        public override object CreateTable(XElement xelement, IXContext context)
        {
            // Only "tableModel" builds a Table; other names return null and the base hook is not
            // consulted.
            if (xelement.Name.LocalName != "tableModel")
            {
                return null;
            }
            return new Table(xelement, context);
        }

        public override ITableOfContents CreateTableOfContents(XElement xelement, IXContext context)
        {
            return xelement.Name.LocalName == "toc" ? new TableOfContents(xelement, context) : base.CreateTableOfContents(xelement, context);
        }
    }
}
