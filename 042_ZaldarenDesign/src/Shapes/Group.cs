/*
 * Implements a shape group that holds child shapes and keeps them in proportion when the group is
 * moved or resized. For each direct child it stores the child's offset and size as fractions of
 * the children's combined bounds. These ratios are rebuilt when children are added, removed, moved
 * or rotated, and after deserialization. LayoutChildren then applies the ratios to the group's
 * current layer location. For publishing it builds a bwObjGroup stage object and lifts tagged
 * action groups and events from each child onto it. It also supplies alt text per language and
 * yields alt text units for translation export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.Simple.Imported;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using ICSharpCode.SharpZipLib;
using Newtonsoft.Json;

namespace Zaldaren.Design.Shapes;

[Serializable]
[IncludeDuringShallowCopy(SerializationConstants.ChildLocationRatios)]
public sealed class Group : Container, IGroup
{
    #region Data

    public const string LocalName = "group";

    /// <summary>
    /// Keyed by each direct child's UniqueKey. UpdateChildLocationRatios fills it and
    /// LayoutChildren reads it; keys of removed children are pruned on the next update.
    /// </summary>
    private Dictionary<string, ChildOffsetRatio> childLocationRatios = new();

    #endregion

    #region Constructors

    public Group(XElement xelement, IXContext context)
        : base(
            xelement,
            context)
    {
        // Each constructor subscribes here, so every add or remove of a child updates the Rotated
        // subscriptions and the ratios. DisposeManagedResources undoes the subscription.
        Children.Changed += ChildrenChanged;
    }

    private Group(SerializationInfo info, StreamingContext context)
        : base(
            info,
            context)
    {
        Children.Changed += ChildrenChanged;
    }

    public Group()
    {
        Children.Changed += ChildrenChanged;
    }

    public Group(
        Group other,
        CopyOptions copyOptions)
        : base(
            other,
            copyOptions)
    {
        Children.Changed += ChildrenChanged;

        // The source group's ratios go through ObjectCloner with the same copy options. The copy
        // therefore starts with the original's proportions until its own children change and the
        // ratios are rebuilt.
        childLocationRatios = ObjectCloner.CloneMember(
            other.childLocationRatios,
            copyOptions);
    }

    #endregion

    #region Properties

    public override LayoutEngine LayoutEngine => GroupLayout.Instance;

    public override string PluralTriggerDescription => Properties.Resources.TheGroups;

    public override bool SupportsStates => false;

    /// <summary>
    /// True only when the group has at least one leaf and every leaf is an imported vector shape;
    /// see IsStockIcon.
    /// </summary>
    public override bool CanChangeShapeType => IsStockIcon();

    public override string Name
    {
        // An empty or null CustomName falls back to the base name.
        get => string.IsNullOrEmpty(CustomName) ? base.Name : CustomName;
        set => base.Name = value;
    }

    public override int Duration
    {
        get
        {
            // A group with no children reports zero duration whatever the base value is.
            if (!HasChildren) return 0;

            return base.Duration;
        }
        set => base.Duration = value;
    }

    public override bool AllowsZOrderChanges => true;

    public override bool CanDelete => CanDeleteChildren;

    public override bool IsNonVisual => false;

    public override bool CanShow => true;

    public override bool CanPublish => true;

    /// <summary>
    /// Ungrouping is also offered whenever there is at least one child, even if the base does not
    /// allow it.
    /// </summary>
    public override bool CanUngroup => base.CanUngroup || HasChildren;

    public override bool SupportsEntranceAnimationByFirstLevel => false;

    public override bool SupportsExitAnimationByFirstLevel => false;

    protected override XName XName => LocalName;

    protected override StockImages TimeLayerIconType => StockImages.VectorShapeGroup;

    protected override string DefaultTypeName => Properties.Resources.Group;

    protected override Type LayerType => typeof(GroupLayer);

    #endregion

    #region Methods

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        // Set after base.Initialize, so this localized default is the name that remains.
        name = Properties.Resources.Group;
    }

    protected override void DisposeManagedResources()
    {
        // Walks all descendants, including nested groups, rather than only the direct children
        // subscribed in ChildrenChanged.
        foreach (var child in GetAllChildren(true))
        {
            child.Rotated -= ChildShapeRotated;
        }

        Children.Changed -= ChildrenChanged;

        base.DisposeManagedResources();
    }

    public override void OnDeserializationComplete(object sender)
    {
        base.OnDeserializationComplete(sender);

        // The legacy fix runs first so that stored bounds match the children before the ratios are
        // rebuilt from those children.
        FixLegacyGroupBounds();

        UpdateChildLocationRatios();
    }

    public override void MakeDirty(
        bool visualChange,
        DirtyReason reason)
    {
        if (IsMakeDirtySuspended) return;

        base.MakeDirty(
            visualChange,
            reason);
    }

    public override PainterState GetPainterState(bool includeText = true)
    {
        if (!IsStockIcon())
        {
            return base.GetPainterState(includeText);
        }

        // First() cannot fail here, because IsStockIcon returned true only for a non-empty leaf
        // list.
        var shape = GetAllChildren().First();

        return shape.GetPainterState(includeText);
    }

    public override void SetPainterState(PainterState pstate)
    {
        // The group keeps no painter state of its own. The state goes to each direct child, and a
        // nested Group forwards it through this same method.
        foreach (var child in Children.AsReadOnly())
        {
            child.SetPainterState(pstate);
        }
    }

    public override void CopyTo(List<IShape> list)
    {
        base.CopyTo(list);

        // Appends every descendant, nested groups included, after whatever the base added.
        list.AddRange(GetAllChildren(true));
    }

    public void Ungroup()
    {
        Shapes.Ungroup(
            new List<IShape>
            {
                this
            }.AsReadOnly());
    }

    public override void AddStateIfNeeded(string stateName)
    {
        // The base is not called, which matches SupportsStates being false. Only the children
        // receive the state.
        foreach (var child in Children.AsReadOnly())
        {
            child.AddStateIfNeeded(stateName);
        }
    }

    public override bool ContainsState(string stateName)
    {
        return base.ContainsState(stateName) ||
               GetAllChildren(true).Any(child => child.ContainsState(stateName));
    }

    public override IShape Clone(ShapeCloneEventArgs e)
    {
        // Clone the group itself
        var groupCopy = (IGroup)base.Clone(e);

        // Clone all of the group's children and add them to the
        // cloned group
        foreach (var child in Children.AsReadOnly())
        {
            var childCopy = child.Clone(e);

            // Child locations share the group's coordinate space, because LayoutChildren builds
            // them from Layer.Location. A pasted child copy must therefore be shifted by the same
            // paste offset itself.
            if (e.Reason == CloneReason.PasteFromClipboard)
            {
                var location = childCopy.Location;

                location.Offset(e.Offset);

                childCopy.Location = location;
            }

            // Assigning Parent is what places the child copy inside the cloned group.
            childCopy.Parent = groupCopy;
        }

        return groupCopy;
    }

    public void AddChild(
        IPlayerService service,
        bwSlideBase slideObj,
        bwStageObject stageObj)
    {
        // Finds the player-side group object that was published for this shape. If it is missing
        // or is not a bwObjGroup, the stage object is not added.
        var parent = GetPlayerContainer.GetChild(
            slideObj,
            this) as bwObjGroup;

        if (parent == null) return;

        // Converts the child's stage position to one relative to the group's normalized top-left,
        // with each offset rounded. Example: a group at (100.6, 50.4) and a child at XPos 300,
        // YPos 80 gives 300 − 101 = 199 and 80 − 50 = 30.
        var stageLocation = ImagingHelper.NormalizeRectangle(LocationInScrollableParent);

        stageObj.XPos -= (int)Math.Round(stageLocation.Left);
        stageObj.YPos -= (int)Math.Round(stageLocation.Top);

        if (stageObj.ActionGroups != null)
        {
            // FindAll builds a separate list, so removing from stageObj.ActionGroups inside the
            // loop does not disturb the enumeration.
            var groups = stageObj.ActionGroups.FindAll(g => g.Tag != null);

            foreach (var group in groups)
            {
                if (parent.FindActionGroup(group.Name) == null)
                {
                    parent.AddActionGroup(group);
                }

                // The tagged group leaves the child even when the parent already has one of that
                // name. Only one copy, the parent's, remains.
                stageObj.ActionGroups.Remove(group);
            }
        }

        if (stageObj.Events != null)
        {
            var events = stageObj.Events.FindAll(e => e.Tag != null);

            foreach (var @event in events)
            {
                // Tagged events always move to the group object, and their tag is cleared once
                // they have been moved.
                parent.AddEvent(@event);
                stageObj.Events.Remove(@event);
                @event.Tag = null;
            }
        }

        parent.AddObject(stageObj);
    }

    public bwStageObject GetChild(
        bwSlideBase slide,
        object tag)
    {
        // A null tag is rejected. A missing or non-list player container yields null instead.
        if (tag == null) throw new ArgumentNullException(nameof(tag));

        var parent =
            GetPlayerContainer.GetChild(
                slide,
                this) as bwIObjectList;

        var child = parent?.GetObject(tag);

        return child;
    }

    /// <summary>
    /// Flattens depth-first in child order. Leaves are always included, and nested groups are
    /// included only when includeChildGroups is set. Example: children [A, G(B, C), D] give A, B,
    /// C, D, or with the flag, A, G, B, C, D.
    /// </summary>
    public IList<IShape> GetAllChildren(bool includeChildGroups = false)
    {
        var childrenReadOnly = Children.AsReadOnly();

        var allChildren = new List<IShape>();

        foreach (var child in childrenReadOnly)
        {
            if (child is IGroup groupChild)
            {
                if (includeChildGroups)
                {
                    allChildren.Add(child);
                }

                allChildren.AddRange(
                    groupChild.GetAllChildren(
                        includeChildGroups));
            }
            else
            {
                allChildren.Add(child);
            }
        }

        return allChildren.AsReadOnly();
    }

    public void LayoutChildren(RectangleF? previousLocation = null)
    {
        // No relayout happens while the project itself is resizing.
        if (Project.Resizing) return;

        SuspendLayout();

        try
        {
            var currentLocation = Layer.Location;

            // The caller may supply the previous rectangle; otherwise the layer's recorded old
            // location is used.
            var oldLocation = previousLocation ?? Layer.OldLocation;

            // Fallback for children that have no stored ratio. A zero width or height on either
            // side gives a ratio of 1 instead of dividing by zero.
            var defaultRatio = new ChildOffsetRatio
            {
                WidthRatio =
                    currentLocation.Width == 0 || oldLocation.Width == 0
                        ? 1
                        : currentLocation.Width / oldLocation.Width,

                HeightRatio =
                    currentLocation.Height == 0 || oldLocation.Height == 0
                        ? 1
                        : currentLocation.Height / oldLocation.Height
            };

            defaultRatio.XRatio = defaultRatio.WidthRatio;
            defaultRatio.YRatio = defaultRatio.HeightRatio;

            // Iterates over a copy, so changes to Children made during SetBounds or NotifyMoved do
            // not break the loop.
            foreach (var child in Children.ToList())
            {
                var childLocation = child.Location;

                var useRatio =
                    childLocationRatios.ContainsKey(child.UniqueKey)
                        ? childLocationRatios[child.UniqueKey]
                        : defaultRatio;

                // Example with a stored ratio: a group at X = 100, width 200, and a child with
                // XRatio 0.25 and WidthRatio 0.5 gives a child X of 150 and width of 100.
                childLocation.X = currentLocation.X + (currentLocation.Width * useRatio.XRatio);

                childLocation.Y = currentLocation.Y + (currentLocation.Height * useRatio.YRatio);

                childLocation.Width = currentLocation.Width * useRatio.WidthRatio;
                childLocation.Height = currentLocation.Height * useRatio.HeightRatio;

                child.UserPlaceholderLocation = true;

                child.SetBounds(
                    childLocation.Left,
                    childLocation.Top,
                    childLocation.Width,
                    childLocation.Height,
                    BoundsSpecified.All);

                child.NotifyMoved();
            }

            // The group raises its size notification once, after all children have been placed.
            NotifySizeChanged();
        }
        finally
        {
            // Runs in finally, so layout resumes even if placing a child throws.
            ResumeLayout(false);
        }
    }

    protected override void OnChildMoved(ShapeMoveEventArgs e)
    {
        base.OnChildMoved(e);

        // A child moving on its own changes its proportions, so the ratios are rebuilt from the
        // new positions.
        UpdateChildLocationRatios();
    }

    protected override void OnMoved(EventArgs e)
    {
        base.OnMoved(e);

        // During undo or redo the children are left where the history put them instead of being
        // laid out again.
        if (UndoManager != null && UndoManager.IsUndoingOrRedoing) return;

        if (IsLayoutSuspended) return;

        LayoutChildren();
    }

    public override void PerformLayout(RectangleF layoutRectangle)
    {
        base.PerformLayout(layoutRectangle);

        // Unlike OnMoved, this also stops when there is no UndoManager. Ratios are rebuilt before
        // LayoutChildren, so children are laid out from their current proportions.
        if (UndoManager == null || UndoManager.IsUndoingOrRedoing) return;

        UpdateChildLocationRatios();

        LayoutChildren();
    }

    #endregion

    #region Serialization
    /// <summary>
    /// XRatio and YRatio are a child's offset from the bounds' origin divided by the bounds width
    /// and height. WidthRatio and HeightRatio are its size divided by them. The copy constructor
    /// copies all four and does not use copyOptions.
    /// </summary>
    [Serializable]
    struct ChildOffsetRatio
    {
        public ChildOffsetRatio(ChildOffsetRatio other, CopyOptions copyOptions)
        {
            XRatio = other.XRatio;
            YRatio = other.YRatio;
            WidthRatio = other.WidthRatio;
            HeightRatio = other.HeightRatio;
        }

        public float XRatio { get; set; }
        public float YRatio { get; set; }
        public float WidthRatio { get; set; }
        public float HeightRatio { get; set; }
    }

    private static class SerializationConstants
    {
        /// <summary>
        /// Resolves to the field's own name. The same constant names the member in the class-level
        /// IncludeDuringShallowCopy attribute.
        /// </summary>
        public const string ChildLocationRatios = nameof(childLocationRatios);
    }

    public override void GetObjectData(
        SerializationInfo info,
        StreamingContext context)
    {
        base.GetObjectData(
            info,
            context);

        // The dictionary is stored as a single JSON string, and SetObjectData reads it back with
        // the same key.
        var serialized = JsonConvert.SerializeObject(childLocationRatios);

        info.AddValue(
            SerializationConstants.ChildLocationRatios,
            serialized);
    }

    public override void SetObjectData(
        SerializationInfo info,
        StreamingContext context)
    {
        base.SetObjectData(
            info,
            context);

        var childLocationRatiosSerialized =
            (string)Serialization.TryGetValue(
                info,
                SerializationConstants.ChildLocationRatios,
                typeof(string));
        
        // A missing or empty value keeps the existing dictionary. OnDeserializationComplete
        // rebuilds the ratios from the children in either case.
        if (!string.IsNullOrEmpty(childLocationRatiosSerialized))
        {
            childLocationRatios =
                JsonConvert.DeserializeObject<Dictionary<string, ChildOffsetRatio>>(childLocationRatiosSerialized);
        }
    }
    #endregion

    #region Poking/States

    protected override void OnRestored(ShapeRestoredEventArgs e)
    {
        base.OnRestored(e);

        // Children are laid out again only when restoring the state actually moved the group.
        if (MovedOnRestore(e.RestoreState)) LayoutChildren();
    }
    #endregion

    public override string GetGroupId()
    {
        // The base value is used when the group is itself grouped, already has an id, or is
        // already inside this scan.
        if (IsGrouped || !string.IsNullOrEmpty(_groupid) || grouprefcounter.Busy)
        {
            return base.GetGroupId();
        }

        // The counter is held for the whole scan, so a re-entrant call made during it falls back
        // to the base value instead of scanning again.
        grouprefcounter.Increment();

        try
        {
            var children = GetAllChildren(true);

            foreach (var child in children)
            {
                var id = child.GroupId;

                if (!string.IsNullOrEmpty(id))
                {
                    // Returns the first non-empty GroupId found, in GetAllChildren order with
                    // nested groups included.
                    return id;
                }
            }
        }
        finally
        {
            grouprefcounter.Decrement();
        }

        return base.GetGroupId();
    }

    private bool IsStockIcon()
    {
        var allChildren = GetAllChildren();

        if (allChildren.Count > 0)
        {
            // Nested groups are not in this list, so only the leaves decide the result. An empty
            // group is never a stock icon.
            return allChildren.All(
                shape => shape is IImportedVectorShape);
        }

        return false;
    }
    #region Publishing

    protected override bwStageObject CreateStageObjectInstance(
        IPlayerService service,
        bwSlideBase slide)
    {
        var stageObj =
            new bwObjGroup(DrawingTheme)
            {
                AltText = GetAltText(
                    service,
                    out var didInherit)
            };


        // Adds an action group whose single action runs the action group of the same name under
        // the path built from "_children".
        var hideActionGroup =
            new bwActionGroup("ActGrpClearHoverState");

        hideActionGroup.AddAction(
            new bwActExeActionGroup(
                PlayerUtils.BuildPath(
                    "_children",
                    "ActGrpClearHoverState")));

        stageObj.AddActionGroup(hideActionGroup);

        return stageObj;
    }

    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);

        if (args.StageObject is not bwObjGroup stageObj) return;

        // Combined output gets a reference that resolves alt text per language. Single-language
        // output gets the alt text of the publish language. Any other output type keeps the alt
        // text set in CreateStageObjectInstance.
        if (args.Service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            stageObj.AltTextRef =
                Zaldaren.Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(
                    args.Service,
                    args.Slide.Slide,
                    lang => GetAltTextForLanguage(
                        args.Service,
                        lang));
        }
        else if (args.Service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
        {
            stageObj.AltText = GetAltTextForLanguage(
                args.Service,
                args.Service.PublishSettings.Language);
        }
    }

    #endregion

    #region Events

    private void ChildrenChanged(object sender, Collections.Generic.CollectionChangeEventArgs<IShape> e)
    {
        // Only direct children are subscribed to Rotated here. The ratios are rebuilt for every
        // change reason, not only for adds and removes.
        if (e.Reason == Collections.CollectionChangeReason.Add)
        {
            e.Value.Rotated += ChildShapeRotated;
        }
        else if (e.Reason == Collections.CollectionChangeReason.Remove)
        {
            e.Value.Rotated -= ChildShapeRotated;
        }

        UpdateChildLocationRatios();
    }

    private void ChildShapeRotated(object sender, EventArgs e)
    {
        UpdateChildLocationRatios();
    }
    #endregion

    #region Helper Methods

    public void UpdateChildLocationRatios()
    {
        var bounds = GroupLayout.CalculateBoundsFromChildren(this.Children);

        // With zero width or height, the ratios are left as they were instead of dividing by zero.
        if (bounds.Width == 0 || bounds.Height == 0) return;

        // FlippedYAxis swaps left and right, and FlippedXAxis swaps top and bottom, which makes
        // that dimension negative. Example: bounds from 0 to 100 with a child at X = 20, width 30
        // give XRatio 0.2 and WidthRatio 0.3 unflipped. When flipped, X is 100 and width is −100,
        // giving XRatio 0.8 and WidthRatio −0.3.
        if (FlippedYAxis)
        {
            bounds = RectangleF.FromLTRB(
                bounds.Right,
                bounds.Top,
                bounds.Left,
                bounds.Bottom);
        }

        if (FlippedXAxis)
        {
            bounds = RectangleF.FromLTRB(
                bounds.Left,
                bounds.Bottom,
                bounds.Right,
                bounds.Top);
        }

        var children = Children.AsReadOnly();

        // Remove any that no longer exist
        foreach (var key in childLocationRatios.Keys
                     .Except(children.Select(shape => shape.UniqueKey))
                     .ToList())
        {
            childLocationRatios.Remove(key);
        }

        // Every direct child's entry is overwritten, including nested groups, which are then
        // updated for their own children below.
        foreach (var child in children)
        {
            childLocationRatios[child.UniqueKey] =
                new ChildOffsetRatio
                {
                    XRatio = (child.Location.X - bounds.X) / bounds.Width,
                    YRatio = (child.Location.Y - bounds.Y) / bounds.Height,
                    WidthRatio = child.Width / bounds.Width,
                    HeightRatio = child.Height / bounds.Height
                };
        }

        foreach (var child in children.OfType<IGroup>())
        {
            child.UpdateChildLocationRatios();
        }
    }

    public void FixLegacyGroupBounds()
    {
        var bounds = GroupLayout.CalculateBoundsFromChildren(this.Children);

        // When Location already equals the children's bounds, nested groups are not visited
        // either.
        if (Location == bounds) return;

        using (BeginUpdating(
                   false,
                   false))
        {
            // The change is made inside BeginUpdating, and the same correction is applied to each
            // nested group.
            Location = bounds;

            foreach (var child in Children.OfType<IGroup>())
            {
                child.FixLegacyGroupBounds();
            }
        }
    }
    #endregion

    protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(
        TranslationTarget target,
        ILanguage language)
    {
        // Trigger translation units are always yielded first, even when the alt text is skipped
        // afterwards.
        foreach (var x in GetTranslatableTriggerUnits(target, language))
        {
            yield return x;
        }

        if (IsAltTextInheritedFromAssetForTranslationExport(target))
        {
            yield break;
        }

        // The emptiness test uses the primary language's alt text in multi-language projects and
        // AltText otherwise. The text yielded is always the primary language's.
        if (!string.IsNullOrEmpty(
                Project.IsMultiLanguageProject
                    ? GetAltTextForLanguage(Project.Languages.PrimaryLanguage)
                    : AltText))
        {
            // For a shape on a state slide, the context is the root slide's name and the
            // description names both the shape and the state.
            if (Slide is IShapeState shapeState && shapeState.RootSlide != Slide)
            {
                yield return TranslatableStringFactory.Create(
                    this,
                    UniqueKey,
                    nameof(AltText),
                    GetAltTextForLanguage(Project.Languages.PrimaryLanguage),
                    shapeState.RootSlide.DisplayName,
                    string.Format(Properties.Resources.AltTextForXDashXState, DisplayName, Slide.DisplayName),
                    target,
                    LocalizedAltTextString,
                    false,
                    TranslationsPathFactory.Create(
                        PlayerObjectType.Slide,
                        Slide,
                        UniqueKey,
                        nameof(AltText)),
                    new TranslationMetaData(this)
                    {
                        Type = "altText"
                    });
            }
            else
            {
                yield return TranslatableStringFactory.Create(
                    this,
                    UniqueKey,
                    nameof(AltText),
                    GetAltTextForLanguage(Project.Languages.PrimaryLanguage),
                    Slide.DisplayName,
                    string.Format(Properties.Resources.AltTextForFormatString, DisplayName),
                    target,
                    LocalizedAltTextString,
                    false,
                    TranslationsPathFactory.Create(
                        PlayerObjectType.Slide,
                        Slide,
                        UniqueKey,
                        nameof(AltText)),
                    new TranslationMetaData(this)
                    {
                        Type = "altText"
                    });
            }
        }
    }
}
