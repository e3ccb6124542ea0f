/*
 * Models an interaction in which one picture sits in the choice container and small oval choices
 * are placed over it as markers. The picture is kept out of the scored choice list, and the choice
 * shapes are raised to the front whenever a child is added, so they stay above the picture.
 * Choices are never laid out automatically; new ones are placed just below the existing ones. The
 * image type is the only extra state: setting it is undoable, setting it to None deletes the
 * picture, and it is saved both as an XML attribute and as a binary serialization entry.
 */
using Enums = Zaldaren.Enums;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;

namespace ElbeLia.Shapes.Interactions
{
    /// <summary>
    /// A labeled graphic interaction.
    /// </summary>
    /// <seealso cref="ElbeLia.Shapes.Interactions.InteractionBase" />
    [Serializable]
    public sealed class LabeledGraphicInteraction : InteractionBase
    {
        #region Constants

        /// <summary>
        /// Element name returned by XName, so it identifies this interaction in its XML form.
        /// </summary>
        public const string LocalName = "labelGraphIntr";

        #endregion

        /// <summary>
        /// Set only while choices are being reordered in OnChildAdded, so that any OnChildAdded
        /// call made during that reordering skips the reorder.
        /// </summary>
        private bool bringingtofront;

        #region Overrides

        protected override XName XName => LocalName;

        #endregion

        #region Fields

        /// <summary>
        /// New instances start with Picture.
        /// </summary>
        private Enums.LabeledGraphicInteractionImageType imagetype = Enums.LabeledGraphicInteractionImageType.Picture;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LabeledGraphicInteraction"/> class.
        /// </summary>
        public LabeledGraphicInteraction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabeledGraphicInteraction"/> class.
        /// </summary>
        public LabeledGraphicInteraction(LabeledGraphicInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // The image type is the only state this class adds, so it is copied here alongside
            // whatever the base constructor copies.
            imagetype = other.imagetype;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabeledGraphicInteraction"/> class.
        /// </summary>
        public LabeledGraphicInteraction(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabeledGraphicInteraction"/> class.
        /// </summary>
        [Obsolete(Constants.BinarySerializationHandlerText, false)]
        private LabeledGraphicInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        public override InteractionType InteractionType => InteractionType.LabeledGraphic;

        public override void Initialize(ISlideBase slide)
        {
            // The fixed feedback, score and branch types match the single values in the Supported*
            // properties and are set before base.Initialize runs.
            FeedbackType = InteractionFeedbackType.ByInteraction;
            ScoreType = InteractionScoreType.ByInteraction;
            BranchType = InteractionBranchType.None;
            AutoScrollMargin = new SizeF(0f, 0f);
            base.Initialize(slide);
        }

        protected override Type LayerType => typeof(LabeledGraphicInteractionLayer);

        public override IList<IScoringDataProvider> Choices
        {
            get
            {
                var list = base.Choices;
                // The picture lives in the same container as the choices, so it is removed here to
                // keep it out of scoring.
                var image = GetImage();
                if (image != null)
                {
                    list.Remove(image);
                }
                return list;
            }
        }

        protected override void OnChildAdded(ShapeEventArgs e)
        {
            // prevent endless loop
            base.OnChildAdded(e);
            if (!bringingtofront)
            {
                bringingtofront = true;
                try
                {
                    // ToArray takes a snapshot, so choices moving within the children while they
                    // are brought to front cannot disturb the loop.
                    foreach (var choice in ChoiceShapes.ToArray())
                    {
                        choice.BringToFront();
                    }
                }
                finally
                {
                    bringingtofront = false;
                }
            }
            // Runs on every add, including nested ones that skipped the reorder.
            this.Deselect(ShapeSelectionReason.ChildAdded);
        }

        /// <summary>
        /// Empty on purpose: choices stay where they were placed instead of being rearranged.
        /// </summary>
        protected override void LayoutChoices(IShape movedShape)
        {
        }

        public void ChangeImage()
        {
            // Groups everything the insert command changes into one undo step, and suspends layout
            // until the command finishes or throws.
            using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.AddPicture))
            {
                SuspendLayout();
                try
                {
                    Command.GetCommand("InsertHotspotMedia").Execute(this);
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        public IPictureShape GetImage()
        {
            IPictureShape image = null;
            // Returns the first IPictureShape child of the choice container, or null when there is
            // no container or no picture.
            if (ChoiceContainer != null)
            {
                foreach (var child in ChoiceContainer.Children.AsReadOnly())
                {
                    image = child as IPictureShape;
                    if (image != null)
                    {
                        break;
                    }
                }
            }
            return image;
        }

        public bool HasImage => GetImage() != null;

        public Enums.LabeledGraphicInteractionImageType ImageType
        {
            get => imagetype;
            set
            {
                // Assigning the current value does nothing, so it adds no undo step and does not
                // mark the shape dirty.
                if (imagetype != value)
                {
                    using (var upd = UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.ImageType))
                    {
                        // The interaction, the picture and the Shapes collection are all added to
                        // the undo group before anything changes, so that undo can restore the
                        // picture.
                        upd.Add(this);
                        if (value == Enums.LabeledGraphicInteractionImageType.None)
                        {
                            var image = GetImage();
                            if (image != null)
                            {
                                upd.Add(image);
                                upd.Add(Shapes);
                                // The picture is detached from its parent and removed from Shapes,
                                // but only when switching to None and a picture exists.
                                image.Parent = null;
                                Shapes.Remove(image);
                            }
                        }
                        imagetype = value;
                        // The new value is marked dirty and change listeners are notified, still
                        // inside the undo group.
                        MakeDirty();
                        NotifyChange();
                    }
                }
            }
        }

        public override InteractionBranchType SupportedBranchTypes => InteractionBranchType.None;

        public override InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.ByInteraction;

        public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.ByInteraction;

        public override PointF AddButtonPoint => BottomOfInteractionAddButtonPoint;

        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // Each choice is a 20 by 20 oval parented to this interaction; initializeAction runs
            // after these defaults, so a caller can override the size.
            return ShapeFactory.Create<OvalShape>(Slide, choice =>
            {
                choice.Parent = this;
                choice.Size = new SizeF(20, 20);
                initializeAction?.Invoke(choice);
            });
        }

        public override IScoringDataProvider AddChoice()
        {
            // Adding goes through the named command rather than AddChoiceInternal, so the return
            // value is always null and callers get no shape back.
            Command.GetCommand("AddLabeledGraphicChoice").Execute(this);
            return null;
        }

        protected override void PositionChoiceInternal(IShape choice)
        {
            // Example: with Left at 100 and the bottom of the choices at 250, the choice moves to
            // (130, 250) and keeps its size.
            var y = GetBottomOfChoices(choice);
            choice.Location = new RectangleF(Left + 30, y, choice.Width, choice.Height);
        }

        protected override string DefaultName => ElbeLia.Properties.CaptureResources.Resources.LabeledGraphic;

        protected override string InteractionTypeId => "Labeled Graphic";

        public override bool SupportsShuffle => false;

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            // The image type is written as the imageType attribute on the element built by the
            // base class.
            xelement.Add(EnumValue.ToXAttribute("imageType", imagetype));

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // Reads the same imageType attribute back after the base class has read its own data.
            imagetype = (Enums.LabeledGraphicInteractionImageType)xelement.Attribute<Enums.LabeledGraphicInteractionImageType>("imageType");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The key comes from nameof(imagetype), which is the same name SetObjectData looks up.
            info.AddValue(nameof(imagetype), imagetype);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Entries the base class recognizes are handled there; only entries it leaves
            // unhandled are checked for the image type here.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            object value;
            if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, nameof(imagetype))) != null)
            {
                imagetype = (Enums.LabeledGraphicInteractionImageType)value;
                return true;
            }

            // An entry the base ignores and that is not the image type reports false.
            return false;
        }
    }
}
