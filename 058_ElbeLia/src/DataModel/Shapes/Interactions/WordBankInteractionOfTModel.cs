/*
 * Base for word bank interactions. Their choices are word bank items, and their answer target is a
 * separate drop spot shape on the same slide, linked only by a guid stored in the model.
 * Initialization creates the drop spot above the interaction and turns on shuffling. Removal
 * deletes the drop spot, guid remapping keeps the link, and review mode adds it to the shown
 * shapes. Layout sizes the drop spot to match the items and sets the item text margins; it reruns
 * on layout, moves and text changes. Publishing emits a matching interaction scored from the drop
 * spot's DragConnectData, with each item connected to its choice id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Model;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Timeline.Model;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public abstract class WordBankInteraction<TModel> : InteractionBase<TModel>, IWordBankList, IWordBankInteractionShape where TModel : WordBankInteractionShapeModel, new()
    {
        protected WordBankInteraction(TModel model) : base(model)
        {
        }
    
        protected WordBankInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public override InteractionType InteractionType => InteractionType.WordBank;

        public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.Manual;

        protected override eAccType DefaultChoiceAccType => eAccType.text;

        protected override void InitializeShape()
        {
            base.InitializeShape();
            CreateDropSpot();
            Shuffle = true;
        }

        /// <summary>
        /// The drop spot is the top shape, so ApplyLayout places the interaction 26 units below its
        /// bottom.
        /// </summary>
        protected override IShape TopShape => DropSpot;
        
        protected override float TopShapeBottomMargin => 26f;

        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            // The drop spot is deleted here explicitly; the null-conditional call skips it when
            // the guid no longer resolves.
            DropSpot?.Delete();
        }

        protected override void LayoutChoices(IShape movedShape)
        {
            
        }

        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // Items are created on the choice container's slide. Editable is set before the
            // caller's action runs, so that action can override it.
            return ShapeFactory.Create<WordBankItem>(ChoiceContainer.Slide, (choice) =>
            {
                choice.Editable = true;
                initializeAction?.Invoke(choice);
            });
        }
        
        public override ThemeColor DefaultForeColor
        {
            get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
            set { base.DefaultForeColor = value; }
        }
        protected override string DefaultName => CaptureResources.Resources.DefaultNameWordBank;
        protected override string InteractionTypeId => "Word Bank";

        protected override IMargins GetChoiceOuterMargins(IShape choice = null)
        {
            return new Margins(15, 15, 4, 11);
        }

        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            base.UpdateGuids(e);
            // Keeps the drop spot link valid when shape guids are remapped.
            if (e.OldGuid == Model.DropSpotGuid)
            {
                Model.DropSpotGuid = e.NewGuid;
            }
        }

        protected override bool ChoicesHaveBuiltInReviewState => true;

        protected override List<IShape> GetAdditionalShapesForReviewMode()
        {
            var shapes = base.GetAdditionalShapesForReviewMode();
            shapes.Add(DropSpot);
            return shapes;
        }


        /// <summary>
        /// The size of the first item in sorted order, or a default of Width - 30 by 27 when there
        /// are no items, e.g. 270 by 27 for an interaction 300 wide.
        /// </summary>
        SizeF ItemSize
        {
            get
            {
                foreach (var itemShape in WordBankItems)
                {
                    return itemShape.Size;
                }

                return new SizeF(Width - 30f, 27f);
            }
        }

        public IWordBankItemShape[] WordBankItems
        {
            get
            {
                // Collects only choices that implement IWordBankItemShape. ArrayList.Sort uses
                // each item's IComparable, so the items must be comparable with each other.
                var list = new ArrayList();
                foreach (var choice in ChoiceShapes.ToArray())
                {
                    if (choice is IWordBankItemShape)
                    {
                        list.Add(choice);
                    }
                }

                list.Sort();
                return (IWordBankItemShape[])list.ToArray(typeof(IWordBankItemShape));
            }
        }
        
        void CreateDropSpot()
        {
            var dropZone = ShapeFactory.Create<WordBankDropSpotSL>(Slide);
            
            // The drop spot sits directly above the interaction, one item tall and one item wide.
            // With no items yet, that is the default size.
            dropZone.Location = new RectangleF(Left, Top - ItemSize.Height, ItemSize.Width, ItemSize.Height);
            // Only the guid is stored. DropSpot looks the shape up on the slide each time and
            // yields null if it is gone.
            Model.DropSpotGuid = dropZone.Guid;
        }

        public IWordBankDropSpotShape DropSpot => Slide.GetShape(Model.DropSpotGuid) as IWordBankDropSpotShape;

        protected override bool UsesUniformLayout => true;

        public override void DoUniformLayout()
        {
            base.DoUniformLayout();

            var dropSpot = DropSpot;
            var itemSize = ItemSize;
            if (dropSpot != null)
            {
                // Keeps the drop spot the same size as an item.
                dropSpot.Size = itemSize;
                
            }
            
            
            
            // Each choice is cast to ITextBoxBase. Items taller than 28 get 20-unit side text
            // margins and smaller ones get 10, so the default 27-high item gets 10.
            foreach (ITextBoxBase choice in ChoiceShapes)
            {
                if (itemSize.Height > 28f)
                {
                    choice.TextMarginLeft = choice.TextMarginRight = 20;
                }
                else
                {
                    choice.TextMarginLeft = choice.TextMarginRight = 10;
                }
            }
            
         
        }

        public override void ApplyLayout(Zaldaren.DataModel.Enums.PlaceholderType type)
        {
            base.ApplyLayout(type);
            // Example: a drop spot bottom of 100 puts the top at 126, and with Bottom 400 the
            // height becomes 274, so the bottom edge stays put.
            float bottom = TopShape.Bottom + TopShapeBottomMargin;
            Location = new RectangleF(Left, bottom, Width, Bottom - bottom);
            // Clearing the user-defined flags marks size and location as layout-driven again.
            UserDefinedSize = false;
            UserDefinedLocation = false;
            DoUniformLayout();
        }

        public override void OnMoved(MoveReason moveReason)
        {
            base.OnMoved(moveReason);
            DoUniformLayout();
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;
            // Reads the drop spot guid stored under "dropspotguid" in the older serialized format;
            // true means the entry was handled.
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.DropSpotGuid, Model.DropSpotGuid)) return true;
            return false;
        }

        public void NotifyItemTextChanged()
        {
            DoUniformLayout();
        }

        protected override bwCondition GetValidCondition(ITrigger itrigger)
        {
            var cond = new bwCondition();
            var dropSpot = DropSpot;
            if (dropSpot != null)
            {
                // The key to the drop spot is relative to the trigger when one is given, otherwise
                // to the slide.
                var key = itrigger != null ? itrigger.GetRelativeKey(dropSpot, Slide) : Slide.GetRelativeKey(dropSpot, Slide);
                // The condition compares the drop spot's DragConnectData, read as a compare
                // target, with a literal using noteq.
                bwCompare compare = new bwCompare(
                   eCompareOp.noteq,
                   PlayerUtils.BuildPath(key, "DragConnectData"),
                   eValueType.CompareTarget,
                   "",
                   eValueType.Literal);
                cond.Statement = compare;
            }
            
            return cond;
        }


        private static class SerializationConstants
        {
            internal const string DropSpotGuid = "dropspotguid";

        }

        #region Publish
           public override eInteractionType PublishInteractionType => eInteractionType.matching;

        public override bool IsTracked => true;

        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            base.PublishAddChoicesCore(service, slide, interactionobj, stageObj);
            
            
            // The response is read from the drop spot's DragConnectData, while each drag item's
            // ConnectData names the choice it stands for.
            interactionobj.ResponseDefinition.AddAction(new bwActAddResponse(interactionobj.Id, PlayerUtils.BuildPath(DropSpot.UniqueKey, "DragConnectData"), eValueType.CompareTarget));
        }

        /// <summary>
        /// Each published child is cast to a drag item and connected as "choices." followed by its
        /// choice id.
        /// </summary>
        public override void PublishExtraChildStageObjectData(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj, string choiceId)
        {
            (stageObj as bwObjDragItem).ConnectData = "choices." + choiceId;
        }

        /// <summary>
        /// Adds no per-choice response definition; this interaction's response is the one added in
        /// PublishAddChoicesCore.
        /// </summary>
        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {

        }
        #endregion
    }
}
