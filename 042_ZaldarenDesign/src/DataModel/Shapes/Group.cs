/*
 * Implements a group shape that keeps its children in proportion when the group's bounds change.
 * For each direct child it stores, under the child's UniqueKey, the child's offset and size as
 * fractions of the children's combined bounds. It refreshes those fractions when children are
 * added, removed, moved or rotated. LayoutChildren maps the stored fractions onto the group's new
 * Layer.Location. The fractions are saved as JSON in the serialization data, and after loading the
 * group resets its Location to its children's bounds before recomputing them. The group also
 * passes painter state and states down to its children, and builds a bwObjGroup player object that
 * receives the child stage objects in group-relative coordinates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.Simple.Imported;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.DataModel.Model;
using Newtonsoft.Json;
using IXSerializable = Zaldaren.Runtime.Serialization.IXSerializable;

namespace Zaldaren.Design.DataModel.Shapes;

using Resources = Zaldaren.Design.Properties.Resources;

[Serializable]
[IncludeDuringShallowCopy(nameof(childLocationRatios))]
public sealed class Group : Container<GroupShapeModel>, IGroup
{
    /// <summary>
    /// Each entry holds a child's X/Y offset and width/height as fractions of the children's
    /// combined bounds. UpdateChildLocationRatios prunes keys of children no longer present.
    /// </summary>
    private Dictionary<string, ChildOffsetRatio> childLocationRatios = new();

    #region 

    public Group()
        : this(new GroupShapeModel())
    {
    }

    public Group(GroupShapeModel model)
        : base(model)
    {
        // Adding or removing a child attaches or detaches its Rotated handler and recomputes
        // ratios. DisposeManagedResources undoes this subscription.
        Children.Changed += ChildrenChanged;
    }

    private Group(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // The serialization constructor does not go through the public constructors, so it must
        // subscribe too.
        Children.Changed += ChildrenChanged;
    }
    #endregion

    #region IShape Members

    protected override void InitializeShape()
    {
        base.InitializeShape();
        Model.Name = Resources.Group;
    }

    public override LayoutEngine LayoutEngine => GroupLayout.Instance;

    public override string PluralTriggerDescription => Resources.TheGroups;

    public override bool SupportsStates => false;

    /// <summary>
    /// Only a non-empty group made entirely of imported vector shapes can change shape type.
    /// </summary>
    public override bool CanChangeShapeType => IsStockIcon();

    protected override void DisposeManagedResources()
    {
        // Rotated handlers are detached only when the children collection is loaded.
        if (Children.IsLoaded)
            foreach (var child in GetAllChildren())
                child.Rotated -= ChildShapeRotated;
        Children.Changed -= ChildrenChanged;
        base.DisposeManagedResources();
    }

    public override void OnDeserializationComplete(object sender)
    {
        base.OnDeserializationComplete(sender);
        // Location is reset to the children's bounds for this group and its nested groups, then
        // the ratios are rebuilt.
        FixLegacyGroupBounds();
        UpdateChildLocationRatios();
    }

    public override string Name
    {
        get => string.IsNullOrEmpty(CustomName) ? base.Name : CustomName;
        set => base.Name = value;
    }

    public override PainterState GetPainterState(bool includeText = true)
    {
        // A stock-icon group reports the painter state of its first leaf child.
        return IsStockIcon() ? GetAllChildren().First().GetPainterState(includeText) : base.GetPainterState(includeText);
    }

    public override void SetPainterState(PainterState pstate)
    {
        // Only direct children are set here; nested groups pass the state on through their own
        // override.
        foreach (var child in Children.AsReadOnly())
            child.SetPainterState(pstate);
    }

    public override void CopyTo(List<IShape> list)
    {
        base.CopyTo(list);
        // The list receives this group, then every descendant, nested groups included.
        list.AddRange(GetAllChildren(true));
    }

    public override int Duration
    {
        get
        {
            // An empty group reports zero, whatever duration is stored.
            return !HasChildren ? 0 : base.Duration;
        }
        set => base.Duration = value;
    }

    public override bool AllowsZOrderChanges => true;

    public override bool CanDelete => CanDeleteChildren;

    public override bool IsNonVisual => false;

    public override bool CanShow => true;

    public override bool CanPublish => true;

    public override bool CanUngroup => base.CanUngroup || HasChildren;

    public void Ungroup()
    {
        Shapes.Ungroup(new List<IShape>(new IShape[] { this }).AsReadOnly());
    }

    public override void AddStateIfNeeded(string stateName)
    {
        foreach (var child in Children.AsReadOnly())
            child.AddStateIfNeeded(stateName);
    }

    public override bool ContainsState(string stateName)
    {
        return base.ContainsState(stateName) || GetAllChildren(true).Any(child => child.ContainsState(stateName));
    }

    public override IShape Clone(ShapeCloneEventArgs e)
    {
        // The group is cloned first, and then each direct child is cloned with the same arguments.
        // Setting Parent attaches each child clone to the new group; for a Move, each child clone
        // is also shifted by e.Offset.
        var group = (IGroup)base.Clone(e);
        foreach (var child in Children.AsReadOnly())
        {
            var clone = child.Clone(e);
            if (e.Reason == CloneReason.Move)
            {
                var offset = clone.Location;
                offset.Offset(e.Offset);
                clone.Location = offset;
            }
            clone.Parent = group;
        }

        return group;
    }

    public override bool SupportsEntranceAnimationByFirstLevel => false;

    public override bool SupportsExitAnimationByFirstLevel => false;

    protected override StockImages TimeLayerIconType => StockImages.Icon_Group;

    #region ITimeManagerCollectionItem Members

    protected override string DefaultTypeName => Resources.Group;
    protected override Type LayerType => typeof(GroupLayer);

    #endregion

    #region IPlayerContainer

    public void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
    {
        //we need to translate our shape to be local inside the group
        if (GetPlayerContainer.GetChild(slideObj, this) is not bwObjGroup groupObj)
            return;

        // Stage coordinates arrive in slide space, so subtracting the group's rounded top-left
        // makes them group-relative. For example, a group at (100.6, 50.2) and XPos 150 give 150 −
        // 101 = 49.
        var r = LocationInScrollableParent.NormalizeRectangle();
        stageObj.XPos -= (int)Math.Round(r.Left);
        stageObj.YPos -= (int)Math.Round(r.Top);

        //remove any action groups that are tagged from the normal slide and add them to this group
        if (stageObj.ActionGroups != null)
            foreach (var actionGroup in stageObj.ActionGroups
                         .FindAll(g => g.Tag != null))
            {
                // A tagged action group moves to the group object unless one with the same name is
                // already there. Either way it is removed from the child.
                if (groupObj.FindActionGroup(actionGroup.Name) == null)
                    _ = groupObj.AddActionGroup(actionGroup);
                _ = stageObj.ActionGroups.Remove(actionGroup);
            }

        //repeat for events
        if (stageObj.Events != null)
            foreach (var evt in stageObj.Events.FindAll(e => e.Tag != null))
            {
                // Tagged events move unconditionally and lose their tag.
                groupObj.AddEvent(evt);
                _ = stageObj.Events.Remove(evt);
                evt.Tag = null;
            }

        groupObj.AddObject(stageObj);
    }

    public bwStageObject GetChild(bwSlideBase slide, object tag)
    {
        if (tag == null)
            throw new ArgumentNullException(nameof(tag));
        // Returns null when the slide holds no object list for this group.
        return GetPlayerContainer.GetChild(slide, this) is bwIObjectList children ? children.GetObject(tag) : null;
    }

    #endregion IPlayerContainer

    /// <summary>
    /// Flattens children depth-first. Leaf shapes are always included; nested group objects are
    /// included only when includeChildGroups is true.
    /// </summary>
    public IList<IShape> GetAllChildren(bool includeChildGroups = false)
    {
        var children = Children.AsReadOnly();
        var list = new List<IShape>();
        foreach (var child in children)
            if (child is IGroup group)
            {
                if (includeChildGroups)
                    list.Add(child);
                list.AddRange(group.GetAllChildren(includeChildGroups));
            }
            else
                list.Add(child);

        return list.AsReadOnly();
    }

    public void LayoutChildren(RectangleF? previousLocation = null)
    {
        // Nothing is laid out while the project is resizing.
        if (Project.Resizing)
            return;

        // Suspending layout makes this group's OnMoved skip a nested LayoutChildren. The finally
        // block resumes layout even if a child throws.
        SuspendLayout();
        try
        {
            var newLocation = Layer.Location;
            var oldLocation = previousLocation ?? Layer.OldLocation;

            var originalLeft = newLocation.Left;
            var previousLeft = oldLocation.Left;

            var originalTop = newLocation.Top;
            var previousTop = oldLocation.Top;

            // If the group is reflected in either dimension, this code will apply that reflection to the child offsets.
            var fallbackOffsetRatio = new ChildOffsetRatio
            {
                WidthRatio = newLocation.Width / oldLocation.Width,
                HeightRatio = newLocation.Height / oldLocation.Height
            };

            fallbackOffsetRatio.XRatio = fallbackOffsetRatio.WidthRatio;
            fallbackOffsetRatio.YRatio = fallbackOffsetRatio.HeightRatio;

            // We are processing this on a ToList() so that we aren't iterating over the Children collection because
            // each call to SetBounds will trigger a ChildrenChanged event. This eliminates InvalidOperationExceptions
            // caused in rare circumstances during an undo operation
            //
            foreach (var child in Children.ToList())
            {
                var bounds = child.Location;
                // A child with no stored ratio falls back to the overall scale of the group. That
                // fallback keeps the child's offset as its fraction of the group's previous bounds.
                var offsetRatio = childLocationRatios.ContainsKey(child.UniqueKey)
                    ? childLocationRatios[child.UniqueKey]
                    : fallbackOffsetRatio with
                    {
                        XRatio = (bounds.X - previousLeft) / oldLocation.Width,
                        YRatio = (bounds.Y - previousTop) / oldLocation.Height
                    };
                // For example, a new location (200,100,400,200) with ratios X 0.25, Y 0.5, W 0.5,
                // H 0.25 gives child bounds (300,200,200,50).
                bounds.X = originalLeft + (newLocation.Width * offsetRatio.XRatio);
                bounds.Y = originalTop + (newLocation.Height * offsetRatio.YRatio);
                bounds.Width = newLocation.Width * offsetRatio.WidthRatio;
                bounds.Height = newLocation.Height * offsetRatio.HeightRatio;
                child.UserPlaceholderLocation = true;
                child.SetBounds(bounds.Left, bounds.Top, bounds.Width, bounds.Height, BoundsSpecified.All);
                child.NotifyMoved();
            }

            // Size-changed is raised once, after every child has been placed.
            OnSizeChanged(EventArgs.Empty);
        }
        finally
        {
            ResumeLayout(false);
        }
    }

    protected override void OnChildMoved(ShapeMoveEventArgs e)
    {
        base.OnChildMoved(e);
        // Recomputing ratios here means the next resize preserves the child's new position.
        UpdateChildLocationRatios();
    }

    protected override void OnMoved(EventArgs e)
    {
        base.OnMoved(e);
        // Children are not re-laid during undo/redo, so restored positions are kept. They are also
        // not re-laid while this group's layout is suspended, which stops recursion from
        // LayoutChildren.
        if (UndoManager.IsUndoingOrRedoing || IsLayoutSuspended)
            return;
        LayoutChildren();
    }

    public override void PerformLayout(RectangleF layoutRectangle)
    {
        base.PerformLayout(layoutRectangle);
        // Don't update child location ratios during undo/redo operations as this would overwrite the correct historical values
        if (UndoManager == null || UndoManager.IsUndoingOrRedoing)
            return;
        // Ratios are rebuilt from the current children first, then the children are laid into the
        // layer's location.
        UpdateChildLocationRatios();
        LayoutChildren();
    }

    protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetModelObjectData(info, context);
        // The dictionary is stored as a JSON string under the field's name.
        info.AddValue(SerializationConstants.ChildLocationRatios, JsonConvert.SerializeObject(childLocationRatios));
    }

    protected override void SetModelObjectData(ModelSerializer<GroupShapeModel> modelSerializer, SerializationInfo info,
        StreamingContext context, bool isNew = false)
    {
        base.SetModelObjectData(modelSerializer, info, context, isNew);
        var json = (string)info.TryGetValue(SerializationConstants.ChildLocationRatios, typeof(string));
        // When the value is missing or empty, the initial empty dictionary is kept, so
        // LayoutChildren uses its fallback for every child.
        if (!string.IsNullOrEmpty(json))
            childLocationRatios = JsonConvert.DeserializeObject<Dictionary<string, ChildOffsetRatio>>(json);
    }

    #endregion

    /// <summary>
    /// A value type, so the `with` expression in LayoutChildren produces a modified copy.
    /// </summary>
    [Serializable]
    private struct ChildOffsetRatio
    {
        public float XRatio { get; set; }
        public float YRatio { get; set; }
        public float WidthRatio { get; set; }
        public float HeightRatio { get; set; }
    }

    private static class SerializationConstants
    {
        /// <summary>
        /// The key string equals the field name, which is also what the class's
        /// IncludeDuringShallowCopy attribute names.
        /// </summary>
        public const string ChildLocationRatios = nameof(childLocationRatios);
    }

    protected override IFeature ScientistFeature => Features.ScientistGroups;
    protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
    {
        // Builds the experiment candidate for the ScientistGroups feature from the XML element.
        return new Zaldaren.Design.Shapes.Group(xelement, context);
    }

    protected override void OnRestored(ShapeRestoredEventArgs e)
    {
        base.OnRestored(e);
        // Children are re-laid only when the restore moved the group.
        if (MovedOnRestore(e.RestoreState))
            LayoutChildren();
    }

    public override string GetGroupId()
    {
        // Returns the base id when this group is nested, already has its own GroupId, or
        // grouprefcounter reports Busy. The Increment/Decrement pair around the child walk below
        // goes with that check.
        if (IsGrouped || !string.IsNullOrEmpty(Model.GroupId) || grouprefcounter.Busy)
            return base.GetGroupId();

        grouprefcounter.Increment();

        try
        {
            // The first non-empty GroupId found depth-first among all descendants, nested groups
            // included, is returned.
            foreach (var child in GetAllChildren(true))
            {
                var childGroup = child.GroupId;
                if (!string.IsNullOrEmpty(childGroup))
                    return childGroup;
            }
        }
        finally
        {
            grouprefcounter.Decrement();
        }

        return base.GetGroupId();
    }

    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
        // Alt text comes from GetAltText; its out value is discarded.
        return new bwObjGroup(DrawingTheme) { AltText = GetAltText(service, out _) };
    }

    private bool IsStockIcon()
    {
        var allChildren = GetAllChildren();
        // An empty group is not a stock icon.
        return allChildren.Count > 0 && allChildren.All(shape => shape is IImportedVectorShape);
    }

    private void ChildrenChanged(object sender, CollectionChangeEventArgs<IShape> e)
    {
        if (e.Reason == CollectionChangeReason.ItemAdded)
            e.Value.Rotated += ChildShapeRotated;
        else if (e.Reason == CollectionChangeReason.ItemRemoved) e.Value.Rotated -= ChildShapeRotated;
        UpdateChildLocationRatios();
    }

    private void ChildShapeRotated(object sender, EventArgs e)
    {
        UpdateChildLocationRatios();
    }

    public void UpdateChildLocationRatios()
    {
        // Ratios are measured against the children's combined bounds, not the group's Location. A
        // zero width or height would divide by zero, so nothing is updated in that case.
        var r = GroupLayout.CalculateBoundsFromChildren(Children);
        if (r.Width == 0 || r.Height == 0)
            return;

        // Legacy code sample assumes that the coordinate system is the upper left corner of the group so we need to transpose
        //
        if (FlippedYAxis)
            r = RectangleF.FromLTRB(r.Right, r.Top, r.Left, r.Bottom);
        // FlippedXAxis swaps top and bottom in the same way.
        if (FlippedXAxis)
            r = RectangleF.FromLTRB(r.Left, r.Bottom, r.Right, r.Top);

        var children = Children.AsReadOnly();

        // Remove any child location ratios that no longer exist in the group.
        //
        var keys = childLocationRatios.Keys.Except(children.Select(shape => shape.UniqueKey)).ToList();

        foreach (var key in keys)
            _ = childLocationRatios.Remove(key);

        // For example, r = (0,0,200,100) and a child at (50,25,100,50) give ratios 0.25, 0.25,
        // 0.5, 0.5.
        foreach (var child in children)
            childLocationRatios[child.UniqueKey] = new ChildOffsetRatio
            {
                XRatio = (child.Location.X - r.X) / r.Width,
                YRatio = (child.Location.Y - r.Y) / r.Height,
                WidthRatio = (float)child.Width / r.Width,
                HeightRatio = (float)child.Height / r.Height
            };

        // determine child location ratios for any child groups
        //
        foreach (var childGroup in children.OfType<IGroup>())
            childGroup.UpdateChildLocationRatios();
    }

    /// <summary>
    /// A nesting count of suspensions; MakeDirty does nothing while it is above zero.
    /// </summary>
    private int makeDirtySuspensionCount;

    private bool MakeDirtySuspended => makeDirtySuspensionCount > 0;

    public override void MakeDirty(bool visualChange, DirtyReason reason)
    {
        if (MakeDirtySuspended)
            return;
        base.MakeDirty(visualChange, reason);
    }

    private void SuspendMakeDirty()
    {
        _ = Interlocked.Increment(ref makeDirtySuspensionCount);
    }

    private void ResumeMakeDirty()
    {
        // Calling resume more often than suspend throws.
        if (Interlocked.Decrement(ref makeDirtySuspensionCount) < 0)
            throw new InvalidOperationException("Unpaired Suspend - Resume");
    }

    /// <summary>
    /// Moves the group onto its children's bounds without marking it dirty. Nested groups are
    /// corrected only when this group's bounds already differ.
    /// </summary>
    public void FixLegacyGroupBounds()
    {
        var r = GroupLayout.CalculateBoundsFromChildren(Children);
        if (Location == r)
            return;

        SuspendMakeDirty();
        try
        {
            Location = r;
            foreach (var child in Children.OfType<IGroup>())
                child.FixLegacyGroupBounds();
        }
        finally
        {
            ResumeMakeDirty();
        }
    }

    void IShape.AddHistory(string actionName)
    {
        // The explicit IShape implementation forwards to the base AddHistory.
        base.AddHistory(actionName);
    }
    
}
