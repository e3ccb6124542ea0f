/*
 * Models a feedback sub-slide linked to a choice shape on its parent slide, and uses that shape's
 * text or name as its title when it can. Without a usable shape, the title falls back to the base
 * title and then to a stored default name. When published for the player, the layer is built by
 * the base class with the "submit" player control passed with both flags false. After writing, an
 * action is added to the transition-in-complete event that sets focus on the lowest tab-index
 * object. Legacy deserialization offers each entry to the base class first, then tries the
 * choice-shape guid and default-name keys.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.ErrorList.Issues.Provider;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Player.Outline;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes;
namespace ElbeLia.DataModel.Slides
{
    [Serializable]
    public sealed class FeedbackSubSlide : SubSlide<FeedbackSlideLayerModel>, IFeedbackSubSlide
    {
        public FeedbackSubSlide(ISubSlides slides) : base(slides, new FeedbackSlideLayerModel())
        {
        }

        public FeedbackSubSlide(ISubSlides slides, FeedbackSlideLayerModel model) : base(slides, model)
        {
        }

        /// <summary>
        /// A choiceShapeGuid of Guid.Empty makes Title skip the shape lookup and use only the base
        /// title or defaultName.
        /// </summary>
        public FeedbackSubSlide(ISubSlides subSlides, string defaultName, Guid choiceShapeGuid)
            : base(subSlides, new FeedbackSlideLayerModel())
        {
            this.Model.ChoiceShapeGuid = choiceShapeGuid;
            this.Model.DefaultName = defaultName;
        }

        private FeedbackSubSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string Title
        {
            get
            {
                // Title is resolved in order: the choice shape's plain text if it is a text box,
                // then the shape's name, then the base title, then DefaultName. For example, a
                // text box with empty text named "Choice 2" yields "Choice 2".
                if (this.Model.ChoiceShapeGuid != Guid.Empty)
                {
                    var choiceShape = this.Slide.GetShape(this.Model.ChoiceShapeGuid);
                    if (choiceShape is ITextBoxBase textBox && !string.IsNullOrEmpty(textBox.PlainText))
                    {
                        return textBox.PlainText;
                    }

                    // Also covers a lookup that returns null, so a deleted choice shape falls
                    // through to the base title.
                    if (choiceShape != null && !string.IsNullOrEmpty(choiceShape.Name))
                    {
                        return choiceShape.Name;
                    }
                }

                var title = base.Title;
                if (string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(this.Model.DefaultName))
                {
                    title = this.Model.DefaultName.ToString();
                }

                return title;
            }
        }

        public override bwSlideLayer GetSlideLayerObject(IPlayerService service, bwSlide slide)
        {
            var slideLayer = base.GetSlideLayerObject(service, slide);
            PlayerFrameControls.EnablePlayerControl(slideLayer, "submit", false, false);
            return slideLayer;
        }

        public override void OnWrite(IPlayerService service, bwSlideBase slideBase)
        {
            // The base write runs first so that slideBase.Objects is filled before the first tab
            // object is searched.
            base.OnWrite(service, slideBase);

            // give focus to the first tabbed object (if one is available)
            var first = GetFirstTabObject(slideBase);
            if (first != null)
            {
                // The focus action goes on the transition-in-complete event, so focus moves only
                // after the layer has finished appearing.
                slideBase.FindEvent(typeof (bwEvtTransitionInComplete), true)
                    .AddAction(new bwActSetFocus(first.Id, eValueType.Static, false));
            }
        }

        bwStageObject GetFirstTabObject(bwSlideBase slideBase)
        {
            // OrderBy is stable, so objects sharing the lowest TabIndex keep their collection
            // order. If no object is tab-enabled, null is returned and no focus action is added.
            return slideBase.Objects.Objects.Where(s => s.TabEnabled).OrderBy(s => s.TabIndex).FirstOrDefault();
        }

        /// <summary>
        /// Each step returns true once it has consumed the entry, so a key is claimed by the first
        /// reader that recognises it.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, SerializationConstants.ChoiceShapeGuid, this.Model.ChoiceShapeGuid))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, SerializationConstants.DefaultName, this.Model.DefaultName))
            {
                return true;
            }

            return false;
        }

        static class SerializationConstants
        {
            /// <summary>
            /// These strings must match the stored entry names. Renaming them stops older data from
            /// loading these values.
            /// </summary>
            public const string ChoiceShapeGuid = "choiceshapeguid";
            public const string DefaultName = "defaultname";
        }
    }
}
