#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Timeline.Properties;

namespace Zaldaren.Timeline.Model;

using Resources = Zaldaren.Timeline.Properties.Resources;

[Serializable()]
public abstract class TimeCollectionItem : TimeManagerCollectionItem, ITimeCollectionItem, ITime
{

    int height = 29;
    Image icon;
    bool isClipboardOperation;
    string typeName = string.Empty;
    #region Initialization
    int top;
    private readonly Dictionary<Guid, int> extendedTimeDuration = new Dictionary<Guid, int>();
    private readonly Dictionary<Guid, bool> showUntilEndDuringExtendedTime = new Dictionary<Guid, bool>();

    public abstract ITimeManager RootTimeParent { get; }

    public abstract ITimeManager TimeParent { get; }

    public abstract bool Selected { get; }

    public abstract void Select( ulong reason );

    public abstract void Deselect( ulong reason );

    public abstract bool Hidden { get; set; }

    public abstract bool Locked { get; set; }

    #region Constructors
    protected TimeCollectionItem()
    {
        Initialize();
    }

    /// <summary>
    /// The cloned collection still points at the source item, so Time is reset to this copy.
    /// </summary>
    protected TimeCollectionItem( TimeCollectionItem other, CopyOptions copyOptions )
        : base( other, copyOptions )
    {
        timelayercontextcollection = ObjectCloner.CloneMember( other.timelayercontextcollection, copyOptions, null );
        typeName = other.typeName;
        hiddenDuringExtendedTime = ObjectCloner.CloneMember( other.hiddenDuringExtendedTime, copyOptions, null );
        if ( timelayercontextcollection != null )
            timelayercontextcollection.Time = this;
    }

    #endregion

    protected virtual void Initialize()
    {
    }

    protected virtual bool CreateInitialTimeLayerContext
    {
        get
        {
            return true;
        }
    }

    #endregion

    #region ITimelayerContext Class

    #region ITime Members
    void ITime.RepaintViews()
    {
    }
    #endregion

    #region CreateTimeLayerContext Members
    /// <summary>
    /// TimeLayerContextType must have a constructor that matches these argument lists, or Activator
    /// throws at runtime.
    /// </summary>
    public virtual ITimeLayerContext CreateTimeLayerContext( ITimeLayerContextCollection timeLayerContexts, int start, int duration )
    {
        return ( ITimeLayerContext ) Activator.CreateInstance( TimeLayerContextType, timeLayerContexts, start, duration );
    }

    public virtual ITimeLayerContext CreateTimeLayerContext( ITimeLayerContextCollection timeLayerContexts )
    {
        return ( ITimeLayerContext ) Activator.CreateInstance( TimeLayerContextType, timeLayerContexts );
    }
    #endregion

    #region TimeLayerContext Members
    ITimeLayerContextCollection timelayercontextcollection;
    /// <summary>
    /// The collection is created on first use. If it is empty, a context is created and the list is
    /// read again. This relies on the new context being in the collection afterwards; otherwise
    /// list [0] throws.
    /// </summary>
    public virtual ITimeLayerContext TimeLayerContext
    {
        get
        {
            if ( timelayercontextcollection == null )
                timelayercontextcollection = CreateTimeLayerContextCollection();
            IReadOnlyList<ITimeLayerContext> list = timelayercontextcollection.AsReadOnly();

            if ( list.Count == 0 )
            {
                CreateTimeLayerContext( this.timelayercontextcollection );
                list = timelayercontextcollection.AsReadOnly();
            }
            return list [ 0 ];
        }
    }

    /// <summary>
    /// Layers are added only when missing, so calling this again does not add duplicates. Nothing
    /// is bound while TimeParent is null.
    /// </summary>
    public virtual void BindTimeLayers( Zaldaren.Drawing.Imaging.Layers parentLayer )
    {
        if ( parentLayer == null )
            return;

        IEnumerable<Layer> timeLayers = this.TimeLayerContexts.Layers;

        if ( timeLayers != null && TimeParent != null )
        {
            foreach ( Layer layer in timeLayers )
            {
                if ( !parentLayer.Contains( layer ) )
                    parentLayer.Add( layer );
            }
        }
    }

    void timeLayerContext_TimeChanged( object sender, EventArgs e )
    {
        NotifyTimeChanged();
    }

    #endregion

    #region TimeLayerImage Members
    public virtual Image TimeLayerImage
    {
        get
        {
            if ( this.TimeLayerIconType != StockImages.None && icon == null )
                icon = StockResources.GetSharedImage( this.TimeLayerIconType );
            return icon;
        }
    }
    #endregion

    #region Delete Members
    public virtual void Delete()
    {
    }

    public virtual bool DrawBackroundPauseIndicator
    {
        get
        {
            return false;
        }
    }

    protected virtual StockImages TimeLayerIconType
    {
        get
        {
            return StockImages.None;
        }
    }
    #endregion
    #region AlwaysShow Members
    public virtual bool AlwaysShow
    {
        get
        {
            return TimeLayerContext.AlwaysShow;
        }
        set
        {
            TimeLayerContext.AlwaysShow = value;
        }
    }

    public bool GetAlwaysShowForLanguage( ILanguage language )
    {
        return TimeLayerContext.GetAlwaysShowForLanguage( language );
    }
    #endregion

    #region ShowUntilEnd Members
    public virtual bool ShowUntilEnd
    {
        get
        {
            return ( TimeLayerContext ).ShowUntilEnd;
        }
        set
        {
            TimeLayerContext.ShowUntilEnd = value;
        }
    }

    public bool GetShowUntilEndForLanguage( ILanguage language )
    {
        return TimeLayerContext.GetShowUntilEndForLanguage( language );
    }

    #endregion

    #region StartTime Members
    public virtual int StartTime
    {
        get
        {
            return TimeLayerContext.StartTime;
        }
        set
        {
            // History is recorded only on a real change and before the write, so undo captures the
            // old value.
            if ( TimeLayerContext.StartTime != value )
            {
                AddHistory( Resources.StartTimeChange );
                TimeLayerContext.StartTime = value;
            }
        }
    }

    public int GetStartTimeForLanguage( ILanguage language )
    {
        return TimeLayerContext.GetStartTimeForLanguage( language );
    }
    #endregion

    #region Duration Members
    public virtual int Duration
    {
        get
        {
            return TimeLayerContext.Duration;
        }
        set
        {
            if ( TimeLayerContext.Duration != value )
            {
                AddHistory( Resources.DurationChange );
                TimeLayerContext.Duration = value;
            }
        }
    }

    public int GetDurationForLanguage( ILanguage language )
    {
        return TimeLayerContext.GetDurationForLanguage( language );
    }
    #endregion

    #region EndTime
    public virtual int EndTime
    {
        get
        {
            return StartTime + Duration;
        }
        // StartTime is kept and only Duration changes. With start 1000, setting EndTime 4000 gives
        // Duration 3000.
        set
        {
            Duration = value - StartTime;
        }
    }

    /// <summary>
    /// Start and duration are taken for the same language. For a language with start 500 and
    /// duration 2000, this returns 2500.
    /// </summary>
    public int GetEndTimeForLanguage( ILanguage language )
    {
        return GetStartTimeForLanguage( language ) + GetDurationForLanguage( language );
    }
    #endregion

    #region ITime Members #NEW
    #region TimeRemoved Events
    public event TimeRemovedHandler TimeRemoved;
    #region NotifyTimeRemoved
    void NotifyTimeRemoved( ITimeLayerContext context, TimeRemoveOperation operation, int start, int duration )
    {
        OnTimeRemoved( context, operation, start, duration );
    }

    protected virtual void OnTimeRemoved( ITimeLayerContext context, TimeRemoveOperation operation, int start, int duration )
    {
        if ( TimeRemoved != null )
            TimeRemoved.Invoke( this, operation, context, start, duration );
    }
    #endregion
    #endregion

    #endregion

    #region ITime Members
    #region AsITiMeManager Members
    public ITimeManager AsITimeManager
    {
        get
        {
            return ( ITimeManager ) this;
        }
    }
    #endregion
    #endregion

    #region TimeLayerImage Members
    protected virtual void AddTimeLayerImage( Image image )
    {
        // A new array is assigned, not the existing one changed, so the context's setter sees the
        // change. An image already present is not added twice.
        List<Image> current = new List<Image>( TimeLayerContext.Images ?? Array.Empty<Image>() );

        if ( !current.Contains( image ) )
        {
            current.Add( image );
            TimeLayerContext.Images = current.ToArray();
        }
    }

    /// <summary>
    /// A null Images array leaves nothing to remove.
    /// </summary>
    protected virtual void RemoveTimeLayerImage( Image image )
    {
        Image [] images = TimeLayerContext.Images;
        if ( images == null )
            return;

        List<Image> current = new List<Image>( images );

        if ( current.Contains( image ) )
        {
            current.Remove( image );
            TimeLayerContext.Images = current.ToArray();
        }
    }
    #endregion
    #endregion

    #region Persistence

    protected TimeCollectionItem( SerializationInfo info, StreamingContext context )
        : base( info, context )
    {
    }

    protected TimeCollectionItem( XElement xelement, IXContext context )
        : base( xelement, context )
    {
    }

    public override void GetObjectData( SerializationInfo info, StreamingContext context )
    {
        base.GetObjectData( info, context );
        info.AddValue( "timelayercontextcollection", timelayercontextcollection );
        info.AddValue( "typeName", typeName );
        info.AddValue( "hiddenDuringExtendedTime", hiddenDuringExtendedTime );
    }

    public override void OnDeserialization( object sender )
    {
        base.OnDeserialization( sender );

        // History restores skip the re-binding hook. Only real loads and pastes attach it, and
        // only a paste marks the layers to be refreshed.
        if ( timelayercontextcollection != null && !( sender is HistoryState ) )
        {
            this.isClipboardOperation = sender is IModelWriterContext mwc && mwc.State == ModelWriterContextState.Clipboard;
            timelayercontextcollection.Deserialized += timelayercontextcollection_Deserialized;
        }

    }

    void timelayercontextcollection_Deserialized( object sender, EventArgs e )
    {
        TimeLayerContextDeserialization( this.timelayercontextcollection );
    }

    /// <summary>
    /// The handler detaches itself first, so a later Deserialized event does not run this twice.
    /// Time is pointed back at this item because a loaded collection carries no live owner.
    /// </summary>
    protected virtual void TimeLayerContextDeserialization( ITimeLayerContextCollection t )
    {
        timelayercontextcollection.Deserialized -= timelayercontextcollection_Deserialized;
        t.Time = this;

        // The flag is reset before the loop so a later load is not treated as a paste. Pasted
        // TimeLayers take their view state from the context.
        if ( isClipboardOperation )
        {
            isClipboardOperation = false;
            foreach ( TimeLayer layer in t.Layers.OfType<TimeLayer>() )
            {
                layer.UpdateFromTimeLayerContext();
            }
        }
    }

    public override void Restore( IHistoryState state )
    {
        base.Restore( state );
    }

    public override void SetObjectData( SerializationInfo info, StreamingContext context )
    {
        base.SetObjectData( info, context );
    }

    /// <summary>
    /// Each entry is claimed by the first matching name, and the base class goes first. Returning
    /// false leaves the entry unhandled.
    /// </summary>
    protected override bool SetObjectData( SerializationEntry entry, IFormatterConverter c, StreamingContext context )
    {
        if ( base.SetObjectData( entry, c, context ) )
            return true;
        if ( Zaldaren.Runtime.Serialization.Serialization.GetString( entry, c, "typeName", ref typeName ) )
            return true;

        object value = Zaldaren.Runtime.Serialization.Serialization.GetValue( entry, "timelayercontextcollection" );

        // The Deserialized hook is attached here as well as in OnDeserialization. The handler's
        // own detach keeps the second attachment from running twice.
        if ( value != null && ( value is ITimeLayerContextCollection ) )
        {
            timelayercontextcollection = ( ITimeLayerContextCollection ) value;
            timelayercontextcollection.Deserialized += timelayercontextcollection_Deserialized;
            return true;
        }

        if ( ( value = Zaldaren.Runtime.Serialization.Serialization.GetValue( entry, "hiddenDuringExtendedTime" ) ) != null )
        {
            hiddenDuringExtendedTime = ( Dictionary<Guid, bool> ) value;
            return true;
        }

        return false;
    }

    public override XElement CreateXElement( IXWriter writer )
    {
        XElement xelement = base.CreateXElement( writer );
        xelement.Add( new XAttribute( "typeName", typeName ) );
        if ( timelayercontextcollection != null )
            xelement.Add( timelayercontextcollection.CreateXElement( writer, "tmCtxLst" ) );

        // extTmLst is left out when nothing is recorded. ReadXElement then yields an empty map,
        // which gives the same result.
        if ( this.hiddenDuringExtendedTime != null && this.hiddenDuringExtendedTime.Count > 0 )
        {
            XElement extTimes = new XElement( "extTmLst" );
            foreach ( KeyValuePair<Guid, bool> pair in this.hiddenDuringExtendedTime )
            {
                extTimes.Add( new XElement( "extTm", new XAttribute( "id", pair.Key ), new XAttribute( "val", pair.Value ) ) );
            }
            xelement.Add( extTimes );
        }
        return xelement;
    }

    public override void ReadXElement( XElement xelement, IXContext context )
    {
        base.ReadXElement( xelement, context );
        typeName = ( string ) xelement.Attribute( "typeName" );

        // A missing tmCtxLst leaves the collection null, and the next access builds a fresh one.
        // The hidden map is reset so entries from earlier state do not survive a reload.
        this.timelayercontextcollection = xelement.Element( "tmCtxLst" ) != null ? new TimeLayerContextCollection( xelement.Element( "tmCtxLst" ), context ) : null;
        // As the copy constructor does: the collection read carries no owner.
        if ( this.timelayercontextcollection != null )
            this.timelayercontextcollection.Time = this;
        this.hiddenDuringExtendedTime = new Dictionary<Guid, bool>();
        XElement extTimes = xelement.Element( "extTmLst" );
        if ( extTimes != null )
        {
            foreach ( XElement extTime in extTimes.Elements( "extTm" ) )
            {
                this.hiddenDuringExtendedTime [ ( Guid ) extTime.Attribute( "id" ) ] = ( bool ) extTime.Attribute( "val" );
            }
        }
    }

    #endregion
    #region Hack
    public virtual bool HasLinkedAudio
    {
        get
        {
            return false;
        }
    }
    #endregion

    #region Animation Timings (since 5.2.2)
    public virtual int EntranceAnimationDurationMs
    {
        get
        {
            return 0;
        }
        set
        {
            throw new NotImplementedException( "Setting animation duration is only for shapes!" );
        }
    }

    public virtual int ExitAnimationDurationMs
    {
        get
        {
            return 0;
        }
        set
        {
            throw new NotImplementedException( "Setting animation duration is only for shapes!" );
        }
    }

    public virtual int DefaultMotionPathDurationMs
    {
        get
        {
            return 0;
        }
        set
        {
            throw new NotImplementedException( "Setting motion path duration is only for shapes!" );
        }
    }

    public virtual bool HasEmphasisAnimation
    {
        get
        {
            return false;
        }
    }

    public virtual bool LinkedItemsCollapsed
    {
        get
        {
            return true;
        }
        set
        {
        }
    }

    #endregion

    public void RegisterTimeLayerContextEvents( ITimeLayerContext context )
    {
        context.TimeChanged += timeLayerContext_TimeChanged;
    }

    public void UnRegisterTimeLayerContextEvents( ITimeLayerContext context )
    {
        context.TimeChanged -= timeLayerContext_TimeChanged;
    }

    int ITime.Height
    {
        get
        {
            return height;
        }
        set
        {
            height = value;
        }
    }

    int ITime.Top
    {
        get
        {
            return top;
        }
        set
        {
            top = value;
        }
    }

    protected virtual string DefaultTypeName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual string TypeName
    {
        get
        {
            return typeName;
        }
        // Recording history and marking the item dirty happen only when the name really changes.
        set
        {
            if ( typeName != value )
            {
                AddHistory( Resources.ObjectName );
                typeName = value;
                MakeDirty();
            }
        }
    }

    public virtual string TimelineRowDisplayName
    {
        get
        {
            return TypeName;
        }
    }

    /// <summary>
    /// This assumes GetChildrenAsITime returns a List&lt;ITime&gt;; the cast throws otherwise.
    /// </summary>
    public bool HasSelectedChildren
    {
        get
        {
            return ( ( List<ITime> ) GetChildrenAsITime( true ) ).Find( item => item.Selected ) != null;
        }
    }

    #region TimeLayerContexts Members
    public ITimeLayerContextCollection TimeLayerContexts
    {
        get
        {
            return timelayercontextcollection ??= CreateTimeLayerContextCollection();
        }
    }

    public bool HasTimeLayerContext
    {
        get
        {
            return timelayercontextcollection != null && timelayercontextcollection.Count > 0;
        }
    }

    protected TimeLayerContextCollection CreateTimeLayerContextCollection()
    {
        TimeLayerContextCollection timeLayerContexts = new TimeLayerContextCollection( this );

        if ( CreateInitialTimeLayerContext )
            CreateTimeLayerContext( timeLayerContexts );
        return timeLayerContexts;
    }
    #endregion

    public virtual string Tooltip
    {
        get
        {
            return Name;
        }
    }

    public virtual bool CanShow
    {
        get
        {
            return true;
        }
    }

    public virtual bool KeepOnTop
    {
        get
        {
            return false;
        }
    }

    public virtual bool KeepOnBottom
    {
        get
        {
            return false;
        }
    }

    public virtual bool CanHide
    {
        get
        {
            return true;
        }
    }

    public virtual bool CanLock
    {
        get
        {
            return true;
        }
    }

    public virtual bool VisibleToAccessibilityTools
    {
        get;
        set;
    }

    public virtual bool CanSetVisibleToAccessibilityTools
    {
        get
        {
            return false;
        }
    }

    public virtual bool CanMoveToDifferentRow
    {
        get
        {
            return true;
        }
    }

    public virtual bool AcceptsChildren
    {
        get
        {
            return false;
        }
    }

    #region ZOrder Members
    /// <summary>
    /// topIndex, when given, replaces Index as the base, and the new index is topIndex − 1. If the
    /// parent does not allow z-order changes, the move is passed up to the parent item. Errors are
    /// logged, not thrown.
    /// </summary>
    public virtual void SendBackward( int topIndex = -1 )
    {
        // When the parent is selected, the parent handles the move, so the child does nothing.
        if ( ( ( ITime ) this ).ParentSelected )
            return;

        try
        {
            if ( TimeParent != null && TimeParent.AllowsZOrderChanges )
            {
                if ( Index > 0 )
                {
                    this.AddHistory( Resources.SendBackward );
                    Index = ( topIndex == -1 ? Index : topIndex ) - 1;
                }
            }
            else if ( TimeParent != null )
            {
                if ( TimeParent is ITime time )
                    time.SendBackward(topIndex);
            }
        }
        catch ( Exception ex )
        {
            Loggers.Timeline.LogError( ex, "Failed to send timeline item backward: {ExceptionMessage}", ex.Message );
        }
    }

    public virtual void SendToBack()
    {
        if ( ( ( ITime ) this ).ParentSelected )
            return;
        if ( TimeParent != null && TimeParent.AllowsZOrderChanges )
        {
            if ( Index > 0 )
            {
                this.AddHistory( Resources.SendToBack );
                Index = 0;
            }
        }
        else if ( TimeParent != null )
        {
            if ( TimeParent is ITime time )
                time.SendToBack();
        }
    }

    /// <summary>
    /// Moves up by one only while the item is below the last non-fixed row. With 4 children and
    /// Index 3, nothing happens.
    /// </summary>
    public virtual void BringForward( int topIndex = -1 )
    {
        if ( ( ( ITime ) this ).ParentSelected )
            return;
        if ( TimeParent != null && TimeParent.AllowsZOrderChanges )
        {
            IList<ITime> children = TimeParent.GetChildrenAsITimeNoFixedRows( false, false );

            if ( children != null && Index < children.Count - 1 )
            {
                this.AddHistory( Resources.BringForward );
                Index = ( topIndex == -1 ? Index : topIndex ) + 1;
            }

        }
        else if ( TimeParent != null )
        {
            if ( TimeParent is ITime time )
                time.BringForward(topIndex);
        }
    }

    public virtual void BringToFront()
    {
        if ( ( ( ITime ) this ).ParentSelected )
            return;
        if ( TimeParent != null && TimeParent.AllowsZOrderChanges )
        {
            IList<ITime> children = TimeParent.GetChildrenAsITimeNoFixedRows( false, false );

            if ( children != null && Index < children.Count - 1 )
            {
                this.AddHistory( Resources.BringToFront );
                Index = children.Count - 1;
            }
        }
        else if ( TimeParent != null )
        {
            if ( TimeParent is ITime time )
                time.BringToFront();
        }
    }

    /// <summary>
    /// The undo group records the Owner, not the item, because changing Index reorders the owner's
    /// list.
    /// </summary>
    public virtual void MoveToPosition( int index )
    {
        if ( ( ( ITime ) this ).ParentSelected )
            return;
        if ( Index != index )
        {
            using ( IUndoGroup group = UndoManager.BeginUndoGrouping( Resources.ChangeZOrder ) )
            {
                group.Add( this.Owner );
                Index = index;
            }
        }
    }

    public int CachedIndex { get; set; }
    #endregion

    #region Conditional End Time

    /// <summary>
    /// There is no conditional end time when the root is a sub-slide or shape-state model.
    /// </summary>
    public virtual bool HasConditionalEndTime
    {
        get
        {
            return !( this.RootTimeParent is ISubSlideModel ) && !( this.RootTimeParent is IShapeStateModel );
        }
    }

    public virtual bool EditingConditionalEndTime
    {
        get
        {
            bool isSubSlideTime = !( this.RootTimeParent is ISubSlideModel ) && !( this.RootTimeParent is IShapeStateModel );
            bool isSelectedTime = Service.TimeManagerController != null && Service.TimeManagerController == this.TimeManagerController;
            bool isSubSlide = Service.TimeManager != null && Service.TimeManager is ISubSlideModel || Service.TimeManager is IShapeStateModel;
            bool isSubSlideTimeForSelectedSlide = isSubSlide && this.RootTimeParent != null && Service.TimeManager.TimeManagerController == this.RootTimeParent.TimeManagerController;
            return isSubSlideTime && isSelectedTime && isSubSlide && isSubSlideTimeForSelectedSlide;
        }
    }

    public virtual bool CanShowDuringConditionalEndTime
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region RemoveTime
    /// <summary>
    /// Removes the span [start, end) from every context. Items with children and always-shown
    /// contexts are skipped.
    /// </summary>
    public virtual void RemoveTime( int start, int end )
    {
        foreach ( ITimeLayerContext context in this.TimeLayerContexts.AsReadOnly() )
        {
            // A locked item leaves all of its contexts unchanged. It stops at the first context,
            // before any edit is made.
            if ( Locked ) // #NEW - locked timeline item
                return;

            if ( AsITimeManager.HasChildren || context.AlwaysShow )
                continue;

            RemoveTimeFromContext( context, start, end );
        }
    }

    protected virtual void RemoveTimeFromContext( ITimeLayerContext context, int selectionstart, int selectionend )
    {
        int layerStartTime = context.StartTime;
        int layerEndTime = context.EndTime;
        int operationStart = 0;
        int operationDuration = 0;
        TimeRemoveOperation operation = TimeRemoveOperation.None;
        // The undo callback runs only if a trim was recorded. Whole-layer removal and plain shifts
        // leave no OnRemoveTimeUndo call.
        using ( IUndoGroup group = UndoManager.BeginUndoGrouping( Resources.RemoveTime,
            delegate ()
            {
                if ( ( operation & ( TimeRemoveOperation.TrimLeft | TimeRemoveOperation.TrimRight | TimeRemoveOperation.TrimMiddle ) ) > 0 )
                {
                    this.OnRemoveTimeUndo( context );
                }
            } ) )
        {
            // The context is added to the group before any change so the undo snapshot holds its
            // state from before the cut.
            group.Add( context );
            try
            {
                // Whole layer inside the selection, e.g. layer 2000–5000 with selection 1000–6000.
                // The item is deleted if this is its only context, otherwise just this context is
                // dropped. TimeRemoved reports Removed with start and duration 0.
                if ( selectionstart <= layerStartTime && selectionend >= layerEndTime )
                {
                    if ( context.Time.TimeLayerContexts.Count == 1 )
                        context.Time.Delete();
                    else
                        context.Time.TimeLayerContexts.Remove( context );

                    operation = TimeRemoveOperation.Removed;
                    operationStart = 0;
                    operationDuration = 0;
                    return;
                }

                // Layer lies wholly after the selection, so it shifts left by the selection
                // length. For selection 1000–3000 and a layer starting at 5000, the new start is
                // 3000. No trim happens, so the operation stays None.
                if ( layerStartTime >= selectionend )
                {
                    int trimmed = selectionend - selectionstart;
                    context.SetStartTime( context.StartTime - trimmed, true );
                    return;
                }

                // A layer ending before the selection is untouched. An equal end (layerEndTime ==
                // selectionstart) still falls through to the trim cases below.
                if ( layerEndTime < selectionstart || context.AlwaysShow )
                    return;

                // Selection covers the layer's start, e.g. layer 2000–5000 with selection
                // 1000–3000. The start moves to 1000 and TrimLeft cuts 1000 (3000 − 2000) from the
                // front of the content.
                if ( selectionstart <= layerStartTime && selectionend < layerEndTime )
                {
                    context.SetStartTime( selectionstart, true );
                    selectionend = Math.Min( layerEndTime, selectionend );
                    int trimmed = selectionend - layerStartTime;
                    operation = TimeRemoveOperation.TrimLeft;
                    operationStart = 0;
                    operationDuration = trimmed;
                    context.RemoveTime( operation, 0, trimmed );
                    return;
                }

                // Selection covers the layer's end, e.g. layer 2000–5000 with selection 4000–6000.
                // The end is clamped to 5000 and TrimRight cuts 1000.
                if ( selectionstart > layerStartTime && selectionend >= layerEndTime )
                {
                    selectionstart = Math.Max( layerStartTime, selectionstart );
                    selectionend = Math.Min( layerEndTime, selectionend );
                    int trimmed = selectionend - selectionstart;
                    operation = TimeRemoveOperation.TrimRight;
                    operationStart = 0;
                    operationDuration = trimmed;
                    context.RemoveTime( operation, 0, trimmed );
                    return;
                }

                // Selection lies strictly inside the layer, e.g. layer 2000–5000 with selection
                // 3000–4000. TrimMiddle cuts 1000 at offset 1000, measured from the layer start.
                if ( selectionstart > layerStartTime && selectionend < layerEndTime )
                {
                    selectionstart = Math.Max( layerStartTime, selectionstart );
                    selectionend = Math.Min( layerEndTime, selectionend );
                    int trimmed = selectionend - selectionstart;
                    operation = TimeRemoveOperation.TrimMiddle;
                    operationStart = selectionstart - layerStartTime;
                    operationDuration = trimmed;
                    context.RemoveTime( operation, selectionstart - layerStartTime, trimmed );
                    return;
                }
            }
            finally
            {
                NotifyTimeRemoved( context, operation, operationStart, operationDuration );
            }
        }
    }

    protected virtual void OnRemoveTimeUndo( ITimeLayerContext context ) { }

    protected virtual void OnRemoveTimeRedo( ITimeLayerContext context ) { }
    #endregion

    #region HiddenDuringExtendedTime
    private Dictionary<Guid, bool> hiddenDuringExtendedTime = new Dictionary<Guid, bool>();

    /// <summary>
    /// Moves the hidden flag to the renamed time manager's Guid so the setting follows it. Nothing
    /// happens if the old Guid has no entry.
    /// </summary>
    public virtual void UpdateGuids( GuidChangedEventArgs e )
    {
        if ( hiddenDuringExtendedTime.Count > 0 && hiddenDuringExtendedTime.ContainsKey( e.OldGuid ) )
        {
            hiddenDuringExtendedTime [ e.NewGuid ] = hiddenDuringExtendedTime [ e.OldGuid ];
            hiddenDuringExtendedTime.Remove( e.OldGuid );
        }
    }

    /// <summary>
    /// A HideAllDuringExtendedTime on a manager other than this item's root hides it outright.
    /// Otherwise only an explicit true entry hides it, and never under a sub-slide root.
    /// </summary>
    public bool GetHiddenDuringConditionalEndTime( ITimeManager tm )
    {
        if ( tm.HideAllDuringExtendedTime && tm != RootTimeParent )
            return true;
        return hiddenDuringExtendedTime.ContainsKey( tm.Guid ) && !( RootTimeParent is ISubSlideModel ) && hiddenDuringExtendedTime [ tm.Guid ];
    }

    public bool HiddenDuringConditionalEndTime
    {
        get
        {
            if ( !CanShowDuringConditionalEndTime )
                return true;

            if ( Service.TimeManager is not ITimeManager tm )
                return false;

            return GetHiddenDuringConditionalEndTime( tm );
        }
        // The value is stored per current time manager and pushed down to every child. Showing any
        // item clears the manager's hide-all flag, so one visible item ends the hide-all state.
        set
        {
            if ( Service.TimeManager is ITimeManager tm )
            {
                hiddenDuringExtendedTime [ tm.Guid ] = value;

                foreach ( ITime time in this.GetChildrenAsITime( true ) )
                {
                    time.HiddenDuringConditionalEndTime = value;
                }

                if ( !value )
                    tm.HideAllDuringExtendedTime = false;
            }
        }
    }
    #endregion

    #region ConditionalEndTimeDuration
    /// <summary>
    /// Without a stored entry the duration is 3000 for every manager.
    /// </summary>
    public int GetConditionalEndTimeDuration( ITimeManager tm )
    {
        if(extendedTimeDuration.ContainsKey(tm.Guid))
            return extendedTimeDuration[tm.Guid];
        return 3000;
    }

    /// <summary>
    /// The getter falls back to the same 3000 default when no current time manager is set. The
    /// setter does nothing in that case.
    /// </summary>
    public int ConditionalEndTimeDuration
    {
        get
        {
            if ( Service.TimeManager is not ITimeManager tm )
                return 3000;
            return GetConditionalEndTimeDuration( tm );
        }
        set
        {
            if ( Service.TimeManager is ITimeManager tm )
                extendedTimeDuration [ tm.Guid ] = value;
        }
    }
    #endregion

    #region ShowUtilEndDuringConditionalEndTime
    /// <summary>
    /// A missing entry counts as true, so items show until the end by default.
    /// </summary>
    public bool GetShowUntilEndDuringConditionalEndTime( ITimeManager tm )
    {
        return !showUntilEndDuringExtendedTime.ContainsKey( tm.Guid ) || showUntilEndDuringExtendedTime [ tm.Guid ];
    }

    public bool ShowUntilEndDuringConditionalEndTime
    {
        get
        {
            if ( Service.TimeManager is not ITimeManager tm )
                return true;
            return GetShowUntilEndDuringConditionalEndTime( tm );
        }
        // Turning this off sets the extended duration to the manager's TotalDuration, which only
        // takes effect when a current manager exists.
        set
        {
            if ( Service.TimeManager is ITimeManager tm )
            {
                showUntilEndDuringExtendedTime [ tm.Guid ] = value;
                if ( !value )
                    ConditionalEndTimeDuration = Service.TimeManager.TotalDuration;
            }
        }
    }
    #endregion

    #region AnimationPath Members

    public override bool HasProperties
    {
        get
        {
            return false;
        }
    }

    bool ITime.ParentSelected
    {
        get
        {
            if ( TimeParent != null && TimeParent is ITime time1 && time1.Selected )
                return true;
            return false;
        }
    }
    #endregion

    /// <summary>
    /// The context collection is disposed with the item only if it was ever created.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        if ( timelayercontextcollection != null )
        {
            timelayercontextcollection.Dispose();
        }
    }
}
