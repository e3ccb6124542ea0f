using System;
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// The shape's renderer, rounded corners, initial state, scoring data, accessibility and the
    /// publish queries that the shape interface asks for.
    /// </summary>
    public abstract partial class Shape
    {
        private bool? isAccessibleToPublish;

        #region Renderer

        /// <summary>
        /// The renderer of this shape itself, made on first use from the renderer type.
        /// </summary>
        private IShapeRenderer InternalRenderer
        {
            get => renderer ?? (renderer = CreateRendererInstance());
            set
            {
                AddHistory(Zaldaren.Design.Properties.Resources.FormatPicture);
                renderer = value;
                if (renderer != null)
                {
                    renderer.Shape = this;
                }

                // The cached outline was built with the previous renderer.
                Layer?.SetPath(null);
                Layer?.ClearCache();
                MakeDirty(true);
            }
        }

        /// <summary>
        /// While a state is being edited, the renderer of that state's shape is read and written,
        /// so formatting goes to the state instead of the base shape.
        /// </summary>
        public virtual IShapeRenderer Renderer
        {
            get
            {
                IShape currentShape = EditingContextShape();
                return currentShape != this ? currentShape.Renderer : InternalRenderer;
            }
            set
            {
                IShape currentShape = EditingContextShape();
                if (currentShape != this)
                {
                    currentShape.Renderer = value;
                    return;
                }

                // The same instance again records no empty undo step.
                if (InternalRenderer != value)
                {
                    InternalRenderer = value;
                }
            }
        }

        /// <summary>
        /// A renderer of the shape's renderer type; an existing renderer is kept.
        /// </summary>
        protected virtual IShapeRenderer CreateRendererInstance(IShapeRenderer existingRenderer = null)
        {
            if (existingRenderer != null)
            {
                return existingRenderer;
            }

            return RendererType != null ? ShapeRendererCreator.Create(RendererType, new object[] { this }) : null;
        }

        public IShapeRenderer GetRendererFromPaintState(PaintState paintState) => Renderer;

        public virtual IShapeRenderer GetRendererFromShapeState(IShapeStateInfo shapeState, PaintState paintState)
        {
            return GetRendererFromPaintState(paintState);
        }

        public IShapeRenderer GetRenderer(PaintLayerEventArgs e) => GetRendererFromPaintState(e.PaintState);

        public virtual ShapeRendererType ShapeRendererType => ShapeRendererType.None;

        public virtual Type RendererType =>
            ShapeRendererType != ShapeRendererType.None ? ShapeRendererFactory.TypeFromShapeRendererType(ShapeRendererType) : null;

        #endregion

        #region Rounded corners

        public virtual bool SupportsRoundedCorners => false;

        /// <summary>
        /// Null for a shape without rounded corners; otherwise its own corners, or the default ones
        /// until they are changed.
        /// </summary>
        public RoundedCorners RoundedCorners
        {
            get
            {
                if (!SupportsRoundedCorners)
                {
                    return null;
                }

                return roundedCorners ?? (defaultRoundedCorners ?? (defaultRoundedCorners = CreateRoundedCorners()));
            }
            set
            {
                if (ReferenceEquals(roundedCorners, value))
                {
                    return;
                }

                AddHistory(Zaldaren.Design.Properties.Resources.FormatShape);
                roundedCorners = value;
                roundedCorners?.SetShape(this);

                // Changing the corners may change the renderer type, so the renderer is made again.
                renderer = null;
                Layer?.SetPath(null);
                Layer?.ClearCache();

                if (!notifyingRoundedCornersChanged)
                {
                    notifyingRoundedCornersChanged = true;
                    try
                    {
                        OnRoundedCornersChanged();
                    }
                    finally
                    {
                        notifyingRoundedCornersChanged = false;
                    }
                }

                MakeDirty(true);
            }
        }

        protected virtual RoundedCorners CreateRoundedCorners() => new RoundedCorners(this, false, 0f);

        protected virtual void OnRoundedCornersChanged()
        {
        }

        public bool RoundedCornersIsDefault() => !SupportsRoundedCorners || roundedCorners == null || RoundedCornersIsDefaultCore();

        /// <summary>
        /// Square corners are the default of a shape that can round them.
        /// </summary>
        protected virtual bool RoundedCornersIsDefaultCore()
        {
            var corners = RoundedCorners;
            return corners.RadiusAll <= 0 && corners.RadiusTopLeft <= 0 && corners.RadiusTopRight <= 0
                   && corners.RadiusBottomRight <= 0 && corners.RadiusBottomLeft <= 0;
        }

        public void ResetRoundedCorners()
        {
            RoundedCorners = null;
        }

        #endregion

        #region States

        /// <summary>
        /// The default shape of a state cannot itself have states, which stops states from nesting.
        /// </summary>
        public virtual bool SupportsStates => !(Slide is IShapeState shapeState) || shapeState.DefaultShape != this;

        public IShape EditShape => EditingContextState.ShapeOnState;

        /// <summary>
        /// The state the shape starts in. Reading repairs an empty or unknown name to "Normal"
        /// ("Hidden" is kept though it is no real state); a name that is neither an existing state,
        /// "Hidden", nor "Normal" on a shape without states is ignored.
        /// </summary>
        public string InitialState
        {
            get
            {
                if (HasStates && (string.IsNullOrEmpty(_initialstate) || (_initialstate != "Hidden" && !States.Contains(_initialstate))))
                {
                    _initialstate = "Normal";
                }

                return _initialstate;
            }
            set
            {
                if (_initialstate == value)
                {
                    return;
                }

                if (States.Count == 0 && value == "Normal" || States.Contains(value) || value == "Hidden")
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.StateChange);
                    _initialstate = value;
                    ResetToInitialState();
                    OnInitialStateChange(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The state published as the starting state.
        /// </summary>
        public virtual string InitialPublishState => InitialState;

        /// <summary>
        /// Within a group only one shape may start as "Selected": setting it on this shape resets
        /// every other selected member to "Normal".
        /// </summary>
        protected void OnInitialStateChange(EventArgs e)
        {
            var groupId = GroupId;
            if (InitialState == "Selected" && !string.IsNullOrEmpty(groupId))
            {
                foreach (var shape in Slide.GetShapesByGroupId(groupId, true))
                {
                    if (shape != this && shape.InitialState == "Selected")
                    {
                        using (var undoGroup = UndoManager?.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.StateChange, null))
                        {
                            undoGroup?.Add(shape);
                            shape.ResetToNormalState();
                        }
                    }
                }
            }
        }

        public void ResetToNormalState()
        {
            _initialstate = "Normal";
            ResetToInitialState();
        }

        public void ResetToInitialState(bool invalidate = true)
        {
            IShapeStateInfo state = Slide is IShapeState ? this : GetInitialState();
            if (SetEditingContextState(state) & invalidate)
            {
                MakeDirty(true);
            }
        }

        /// <summary>
        /// The state named as initial; an empty or unknown name gives the default state, or the
        /// shape itself when it has no states.
        /// </summary>
        public IShapeStateInfo GetInitialState()
        {
            if (!string.IsNullOrEmpty(_initialstate) && States[_initialstate] is IShapeStateInfo state)
            {
                return state;
            }

            return HasStates ? States.Default as IShapeStateInfo : this;
        }

        public IShapeStateInfo GetDefaultState()
        {
            return States.Count == 0 ? this : States.Default as IShapeStateInfo;
        }

        public IShape GetDefaultShape() => GetDefaultState().ShapeOnState;

        #endregion

        #region Scoring data

        public IScoringData GetScoringDataInstance()
        {
            if (scoringData == null)
            {
                var data = new ShapeScoringData();
                data.Shape = this;
                scoringData = data;
            }

            return scoringData;
        }

        public bool HasScoringData => scoringData != null;

        public void NotifyScoringDataChanged()
        {
            OnScoringDataChanged(EventArgs.Empty);
        }

        protected virtual void OnScoringDataChanged(EventArgs e)
        {
        }

        #endregion

        #region Accessibility and alt text

        /// <summary>
        /// Set while publishing by the tab order: whether the player reaches the shape; null leaves it
        /// to the shape's own accessibility.
        /// </summary>
        public bool? IsAccessibleToPublish
        {
            get => isAccessibleToPublish;
            set => isAccessibleToPublish = value;
        }

        public virtual eAccType DefaultAccType => eAccType.kNonInteracting;

        public virtual void AssignAccessibility(bwIAccessibility accObj)
        {
            new ShapeDefaultAccessibilityAssignment(this).AssignDefaultAccessibility(accObj);
        }

        public string GetAltText(IPlayerService playerService, out bool altTextOverridesText)
        {
            var builder = GetAltTextBuilder();
            altTextOverridesText = builder.GetAltTextOverridesText();
            return builder.GetAltText(playerService);
        }

        public string GetAltTextForLanguage(IPlayerService playerService, ILanguage language)
        {
            return GetAltTextBuilder().GetAltTextForLanguage(playerService, language);
        }

        #endregion

        #region Loading

        /// <summary>
        /// Runs after the project is loaded; the dial data finishes its own load step.
        /// </summary>
        public virtual void OnDeserializationComplete(object sender)
        {
            dialData?.OnDeserializationComplete(null);
        }

        #endregion

        #region Publishing

        /// <summary>
        /// The player id of a named part of this shape, built as the shape's other player names
        /// are: its unique key, an underscore and the name.
        /// </summary>
        public virtual string GetId(string name) => string.IsNullOrEmpty(name) ? UniqueKey : UniqueKey + "_" + name;

        /// <summary>
        /// The player shapes that this shape publishes: the shape itself.
        /// </summary>
        public virtual List<IPlayerShape> GetPlayerShapes(IPlayerService service)
        {
            return new List<IPlayerShape> { this };
        }

        /// <summary>
        /// True when a drop or hover trigger of the stage object names this shape.
        /// </summary>
        public virtual bool IsPartOfDragOperation(bwStageObject stageObj)
        {
            foreach (var reference in ShapePublishCache.GetReferenceList(stageObj, this))
            {
                if (string.Equals(reference.Data.OnStringEvent, "OnDrop", StringComparison.Ordinal) && reference.Data.DropObjectGuids.Contains(Guid))
                {
                    return true;
                }

                if (string.Equals(reference.Data.OnStringEvent, "OnHover", StringComparison.Ordinal) && reference.Data.HoverObjectGuids.Contains(Guid))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A drop trigger of the stage object that lists this shape makes it a drop target;
        /// otherwise the slide decides.
        /// </summary>
        public bool IsDropTarget(bwStageObject stageObj)
        {
            foreach (var item in ShapePublishCache.GetReferenceList(stageObj, this))
            {
                if (string.Equals(item.Data.OnStringEvent, "OnDrop", StringComparison.Ordinal) && item.Data.DropObjectGuids.Contains(Guid))
                {
                    return true;
                }
            }

            return Slide.IsDropTarget(this);
        }

        #endregion
    }
}
