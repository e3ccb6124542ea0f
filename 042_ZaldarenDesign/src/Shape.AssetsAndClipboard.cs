using System.Linq;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Runtime;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Newtonsoft.Json;
using Serilog;
using YamlDotNet.Serialization;
using Size = System.Drawing.Size;
using System.Drawing;
using System.Diagnostics.Contracts;
using Zaldaren.Translation;
using DataFormats = System.Windows.Forms.DataFormats;
using IDataObject = System.Windows.Forms.IDataObject;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ProjectVisitor;
using Autofac;
using Autofac.Core;
using MessagePack;
// ReSharper disable once RedundantUsingDirective
using Zaldaren.Resources;
using SerilogTracing;
using Zaldaren.Configuration;
using Zaldaren.Design.UI.Ribbon;
using Exception = System.Exception;
using ILogger = Serilog.ILogger;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;
#pragma warning disable SYSLIB0051

public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider, IResizeable, IAccessibleShape
{
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    private void SendOnAppearanceChangingEvent( AppearanceChangeEventArgs e )
    {
        switch ( e.Prop )
        {
            case AppearanceProp.LineType:
                // A Bezier line can draw control points outside the current bounds, so the whole
                // layer rectangle is marked for redraw.
                if ( e.NewValue.Equals( LineType.Gradient ) ) //if the line type has changed to a Bezier line then we have to redraw more space,
                { //because the BezierLine might use aditional space for the control points which arent covered,
                    //by the current rendered shape.
                    renderrect = Layer.RenderRectangle;
                }
                break;
            case AppearanceProp.LineWidth:
                // A narrower line leaves old wider pixels outside the new bounds, so the whole
                // layer is redrawn; a wider line is covered by the normal invalidate.
                if ( Convert.ToInt32( e.OldValue ) > Convert.ToInt32( e.NewValue ) )
                {
                    renderrect = Layer.RenderRectangle;
                }
                break;
            default:
                // Any other property redraws the whole layer rectangle as well.
                renderrect = Layer.RenderRectangle;
                break;
        }

        FireEvent( EventAppearanceChanging, e );
    }

    /// <summary>
    /// Resolution order: for a state's default shape, the normal state's owner appearance or the
    /// default state's shape; then the placeholder; then a matching layout or master placeholder by
    /// type; then the parent for fonts only. Null means no inherited appearance.
    /// </summary>
    public virtual IAppearance GetDefaultAppearance( IAppearance sender, AppearanceDefault prop )
    {
        // default appearance for a ShapeState.DefaultShape is the Shape.PrivateData.Appearance
        if ( Slide is IShapeState parentState
             && ReferenceEquals( this, parentState.DefaultShape ) )
        {
            // In the default state the owning shape's private appearance is used, which stops a
            // cycle back through this same state.
            if ( parentState.IsDefault )
            {
                return parentState.Shape?.PrivateData.Appearance;
            }

            if ( parentState.ShapeStates != null )
            {
                IShapeState defaultState = parentState.ShapeStates.Default;
                // Other states inherit from the default state's shape when there is one, or else
                // from the owner's private appearance.
                return defaultState.DefaultShape != null ? defaultState.DefaultShape.Appearance : parentState.Shape.PrivateData.Appearance;
            }
        }

        IPlaceholder parent = GetPlaceholder( IncludeMasterPlaceholders );
        if ( parent != null )
        {
            return parent.Appearance;
        }

        // if has explicit placeholder type, AND no parent from which to inherit the correct
        // appearance, get the appearance from the layout OR from the master slide
        if ( PlaceholderType != PlaceholderType.Default )
        {
            IPlaceholder p = null;
            if ( Slide != null && Slide.Layout != null )
            {
                p = Slide.Layout.GetPlaceholder( PlaceholderType );
                // The master slide is only tried when the layout has no placeholder of this type.
                if ( p == null && Slide.MasterSlide != null )
                {
                    p = Slide.MasterSlide.GetPlaceholder( PlaceholderType );
                }

                if ( p != null )
                {
                    return p
                    .Appearance; // Because Appearance for a Theme is null, if there is no placeholder, or the sender itself is a placeholder then this wont ever be returned.  also, for anything other than a Font appearance, this will return null as placeholders cannot set Fill and Line
                }
            }
        }

        // Only fonts inherit from the parent shape; fill and line do not.
        if ( prop == AppearanceDefault.Font && HasParent )
        {
            return Parent.Appearance;
        }

        return null;
    }

    IAppearance IAppearanceCallback.SlideAppearance
    {
        get
        {
            if ( Slide == null )
            {
                return Appearance; // if this shape is not within a slide
            }

            // A state's slide belongs to its owning shape, so the appearance comes from the slide
            // holding the owner.
            if ( Slide is IShapeState thisShapeState )
            {
                return thisShapeState.Shape.Slide.Appearance;
            }

            return Slide.Appearance;
        }
    }

    public IThemeColors ThemeColors => Slide?.ThemeColors ?? ProjectProvider.CurrentThemeColors;
    public IThemeFonts ThemeFonts => Slide?.ThemeFonts ?? ProjectProvider.CurrentThemeFonts;

    /// <summary>
    /// Outside a slide the shape's own size stands in for the slide size.
    /// </summary>
    System.Drawing.Size IAppearanceCallback.SlideSize => Slide?.Size ?? Size.ToSize();

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void PerformThemeColorsChanged()
    {
        // During live preview the thumbnail is kept so previews don't throw it away; states are
        // updated too because each holds its own appearance.
        if ( LivePreviewContext.LivePreviewService?.LivePreviewing != true )
        {
            ClearThumbnail();
        }

        if ( HasStates )
        {
            foreach ( IShapeState state in States.AsReadOnly() )
            {
                state.PerformThemeColorsChanged();
            }
        }

        MakeDirty();
    }

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void PerformThemeFontsChanged()
    {
        if ( LivePreviewContext.LivePreviewService?.LivePreviewing != true )
        {
            ClearThumbnail();
        }

        if ( HasStates )
        {
            foreach ( IShapeState state in States.AsReadOnly() )
            {
                state.PerformThemeFontsChanged();
            }
        }

        MakeDirty();
    }

    public virtual PenAlignment PenAlignment => PenAlignment.Center;

    public bool IsShapeStateAppearance => Slide is IShapeState;

    public virtual CapType GetCapType( CapType capType )
    {
        return capType;
    }

    /// <summary>
    /// Occurs when an appearance change is about to take place
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Advanced )]
    public event AppearanceChangeEventHandler AppearanceChanging
    {
        add { Events.AddHandler( EventAppearanceChanging, value ); }
        remove { Events.RemoveHandler( EventAppearanceChanging, value ); }
    }

    /// <summary>
    /// Occurs when an appearance change has taken place
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Advanced )]
    public event AppearanceChangeEventHandler AppearanceChanged
    {
        add { Events.AddHandler( EventAppearanceChanged, value ); }
        remove { Events.RemoveHandler( EventAppearanceChanged, value ); }
    }


    /// <summary>
    /// Called when the appearance is about to change.
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void OnAppearanceChanging( AppearanceChangeEventArgs e )
    {
        SendOnAppearanceChangingEvent( e );
    }

    /// <summary>
    /// Called when the appearance has changed.*
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Advanced )]
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void OnAppearanceChanged( AppearanceChangeEventArgs e )
    {
        // A restore wraps the update in suspended thumbnail updates so the thumbnail is refreshed
        // once when resumed, rather than being cleared.
        if ( e.Restore )
        {
            SuspendThumbnailUpdate();
        }

        // A rectangle captured in the changing event is used once and then reset; without one the
        // shape's own bounds are redrawn.
        if ( !renderrect.IsEmpty )
        {
            Invalidate( renderrect );
            renderrect = Rectangle.Empty;
        }
        else //erase bounds
        {
            Invalidate();
        }

        MakeDirty();

        Zaldaren.ApplicationDispatcher.Messages.Dispatch( new Messages.AppearanceChanged( this ) );

        // Shadow and picture-fill changes keep the render cache.
        if ( e.Prop != AppearanceProp.Shadow && e.Prop != AppearanceProp.PictureFill )
        {
            ClearCache();
        }

        FireEvent( EventAppearanceChanged, e );
        if ( e.Restore )
        {
            ResumeThumbnailUpdate( EditingContextState.IsDefault );
        }
        else
        {
            ClearThumbnail();
        }
    }

    /// <summary>
    /// Defines the current asset reference.
    /// </summary>
    [SerializationTestIgnore]
    protected IAssetReference AssetReference => assetReference ?? ( assetReference = CreateAssetReference() );

    /// <summary>
    /// Creates a standard asset reference.
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    protected virtual IAssetReference CreateAssetReference()
    {
        return SupportsCultureSpecificMedia
            ? new CultureSpecificAssetReference( this, null )
            : (IAssetReference)new AssetReference( this, null );
    }

    /// <summary>
    /// Defines whether the shape supports individual asset references per-language.
    /// </summary>
    public virtual bool SupportsCultureSpecificMedia => false;

    /// <summary>
    /// Determines if this shape has any media specified for specific languages.
    /// </summary>
    [Browsable( false )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public bool HasCultureSpecificMedia => SupportsCultureSpecificMedia && AssetReference.GetAssetGuids().Distinct().Count() > 1;

    /// <summary>
    /// Gets or sets the asset for the current shape.
    /// </summary>
    [SerializationTestIgnore]
    public virtual IAsset Asset
    {
        get { return AssetReference?.Asset; }
        set
        {
            // Setting the same asset again records no history and raises no change.
            if ( Asset == value )
            {
                return;
            }

            AddHistory( Zaldaren.Design.Properties.Resources.Asset );
            OnAssetChanging( Asset, value );

            // In a multi-language project shown in the primary language, where the current asset
            // has variants, the primary asset is replaced as a whole rather than just the current
            // language's entry.
            if ( ShouldReplacePrimaryAsset( value ) && AssetReference is CultureSpecificAssetReference cultureSpecificAssetReference )
            {
                cultureSpecificAssetReference.ReplacePrimaryAsset( value );
            }
            else
            {
                AssetReference.Asset = value;
            }

            Change();
            NotifyAssetChanged();
            MakeDirty();
        }
    }

    protected bool ShouldReplacePrimaryAsset( IAsset value )
    {
        return value != null
               && Project?.IsMultiLanguageProject == true
               && SupportsCultureSpecificMedia
               && Project.Languages.IsDisplayingPrimaryLanguage()
               && AssetReference.Asset?.Variants?.HasVariants == true;
    }

    /// <summary>
    /// Gets the appropriate asset for the given language.
    /// </summary>
    public IAsset GetAssetForLanguage( ILanguage language )
    {
        return AssetReference.GetAssetForLanguage( language );
    }

    /// <summary>
    /// Determines if an asset exists for the specified language.
    /// </summary>
    public bool HasAssetForLanguage( ILanguage language )
    {
        return AssetReference.HasAssetForLanguage( language );
    }

    /// <summary>
    /// Gets all assets in the reference.
    /// </summary>
    public IEnumerable<IAsset> GetAssets()
    {
        return AssetReference.GetAssets();
    }

    /// <summary>
    /// Called when the asset is about to change
    /// </summary>
    /// <param name="oldAsset">
    /// The asset to change from.    
    /// </param>
    /// <param name="newAsset">
    /// The asset to change to.    
    /// </param>
    protected virtual void OnAssetChanging( IAsset oldAsset, IAsset newAsset )
    {
        // Alt text follows the new asset only when there was no old asset, or the alt text still
        // exactly matches the old asset's text, so text the user edited is kept.
        if ( newAsset != null
             && newAsset.HasAltText
             && ( oldAsset == null || ( oldAsset.HasAltText && string.Equals( AltText, oldAsset.AltText, StringComparison.Ordinal ) ) ) )
        {
            AltText = newAsset.AltText;
        }
    }

    /// <summary>
    /// The unique identifier of the asset this shape derives appearcne properties from
    /// </summary>
    public Guid AssetGuid
    {
        get { return AssetReference.AssetGuid; }
        set { AssetReference.AssetGuid = value; }
    }

    /// <summary>
    /// Determines if the shape has a valid asset.
    /// </summary>
    public bool HasAsset
    {
        get
        {
            IAsset asset = Asset;
            return asset != null && !asset.IsMissing;
        }
    }

    /// <summary>
    /// Determines if the shape is using a dirty asset
    /// </summary>
    public virtual bool AssetIsDirty( Guid assetGuid ) => false;

    /// <summary>
    /// Resets the modified date of an asset used by a shape.
    /// </summary>
    public virtual void UpdateForAsset( Guid assetGuid ) { }

    /// <summary>
    /// Replaces an asset used by this shape with another asset in the asset cache.
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void ReplaceAsset( IReplacementAssetInfo replacementAssetInfo )
    {
        if ( AssetGuid == replacementAssetInfo.OldAsset.Guid )
        {
            Asset = replacementAssetInfo.NewAsset;
        }

        States?.ReplaceAsset( replacementAssetInfo );
        ( (IAssetUser)_appearance )?.ReplaceAsset( replacementAssetInfo );
        Triggers?.ReplaceAsset( replacementAssetInfo );
    }

    /// <summary>
    /// Adds a reference of a given asset to an asset usage calculator.
    /// </summary>
    protected virtual void AddAssetReference( IAssetUsageCalculator calculator, Guid assetGuid )
    {
        calculator.AddReference( this, assetGuid );
    }

    /// <summary>
    /// Adds a reference of an 
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void AddAssetReference( IAssetUsageCalculator calculator )
    {
        States.AddAssetReference( calculator );
        ( (IAssetUser)_appearance )?.AddAssetReference( calculator );
        Triggers.AddAssetReference( calculator );

        AssetReference.AddAssetReference( calculator, AddAssetReference );
    }

    /// <summary>
    /// Gets the Identifier of the asset that this shape is referencing:
    /// If the shape references an asset it will return that Guid.
    /// Otherwise, if the shape is using the Theme appearance, then, the asset used by the fill will be returned
    /// </summary>
    public virtual Guid AssetLibraryAssetGuid
    {
        get
        {
            // A direct asset takes priority over a fill asset from the theme appearance.
            if ( AssetGuid != Guid.Empty )
            {
                return AssetGuid;
            }

            return Appearance.AssetLibraryAssetGuid;
        }
    }

    /// <summary>
    /// Name of the consumer used in the Media Library.
    /// For example if a shape is in a Scene the user wants to know which scene and layer the media is being used on.
    /// </summary>
    [Browsable( false )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public string ConsumerName
    {
        [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
        get
        {
            // Builds "layer > shape > state" for state shapes and "layer > shape" otherwise, with
            // the base-layer name used when there is no sub slide.
            var builder = new StringBuilder();
            if ( Slide is IShapeState shapeState )
            {
                var subSlide = shapeState.Shape.Slide as ISubSlide;
                // if shape isn't in a sub slide then it's in base layer
                builder.Append( subSlide == null ? Zaldaren.Design.Properties.Resources.BaseLayerMediaLibraryConsumerName : subSlide.DisplayName );
                builder.Append( " > " );
                builder.Append( shapeState.Shape.DisplayName );
                builder.Append( " > " );
                builder.Append( shapeState.ConsumerSlideName );
            }
            else
            {
                if ( Slide is ISubSlide slide )
                {
                    builder.Append( slide.ConsumerSlideName );
                    builder.Append( " > " );
                    builder.Append( DisplayName );
                }
                else
                {
                    // this shape is in base layer
                    if ( Slide is ThreeSixtyDegreeMediaBackingSlide threeSixtyDegreeSlide )
                    {
                        builder.Append( threeSixtyDegreeSlide.DisplayName );
                        builder.Append( " > " );
                        builder.Append( DisplayName );
                    }
                    else
                    {
                        builder.Append( Zaldaren.Design.Properties.Resources.BaseLayerMediaLibraryConsumerName );
                        builder.Append( " > " );
                        builder.Append( DisplayName );
                    }
                }
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// Defines an index path to the object
    /// </summary>
    public IndexPath IndexPath => ( Slide?.IndexPath ?? IndexPath.Empty ).IndexPathByAddingIndex( Index );

    /// <summary>
    /// Defines the root slide for this shape.
    /// </summary>
    public IAssetConsumerSlide ConsumerSlide => Slide.RootSlide;

    /// <summary>
    /// Determines if the shape is within the scene that's passed in.
    /// </summary>
    public bool IsContainedWithinScene( object scene ) => ReferenceEquals( Slide.RootSlide.Scene, scene );

    /// <summary>
    /// Determines if the shape is within the scene that's passed in.
    /// </summary>
    public bool IsContainedWithinSlide( object slide )
    {
        //noinspection PossibleNullReferenceException
        return ReferenceEquals( Slide.RootSlide, ( slide as ISlideBase ).RootSlide );
    }

    void IAssetConsumer.Navigate()
    {
        ProjectNavigator.ShowShape(this);
    }

    public virtual string GetCantCopyReason( string defaultReason )
    {
        return IsStateShape ? Zaldaren.Design.Properties.Resources.CantCopyShapeState : defaultReason;
    }

    /// <summary>
    /// Gets whether the shape can be copied into the clipboard.
    /// </summary>
    public virtual bool CanCopy => true;

    /// <summary>
    /// Gets whether the shape can be cut into the clipboard.
    /// </summary>
    public virtual bool CanCut => CanDelete;

    /// <summary>
    /// Gets whether the shape can be deleted.
    /// </summary>
    public virtual bool CanDelete => CanDeleteChildren;

    /// <summary>
    /// Gets whether the shape can be deleted.
    /// </summary>
    protected virtual bool CanDeleteChildren
    {
        get
        {
            if ( HasChildren )
            {
                // One child that cannot be deleted blocks deletion of the whole shape, which also
                // blocks cut.
                foreach ( IShape child in Children.AsReadOnly() )
                {
                    if ( !child.CanDelete )
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }


    public virtual bool CanChangeShapeType => true;

    /// <summary>
    /// The format identifier for clipboard operations, drag and drop.
    /// </summary>
    public static DataFormats.Format Format => format;

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void CopyTo( List<IShape> list )
    {
        list.Add( this );

        // include motion-path in copied data
        foreach ( Zaldaren.Design.Shapes.MotionPaths.IMotionPath mp in Animations.MotionPaths )
        {
            // Motion paths go with the shape once, even when several shapes in the copy share a
            // path.
            if ( !list.Contains( mp ) )// don't copy path twice.
            {
                list.Add( mp );
            }
        }
    }

    /// <summary>
    /// Adds the shape to clipboard data. Inherited shapes should override this function and create the appropriate clipboard data for the clipboard
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual bool AddToClipboardData( IDataObject data )
    {
        return false;
    }

    /// <summary>
    /// Defines the location where the shape will be pasted.
    /// </summary>
    /// <param name="slide">The slide.    </param>
    /// <param name="location">The location.    </param>
    [Pure]
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    protected virtual RectangleF PasteLocation( ISlideBase slide, RectangleF location )
    {
        // Set the new shape's Location property.
        // The new location shouldn't exist in the shape collection already.

        IShapeCollection shapeCollection = slide.Shapes;
        List<RectangleF> locations = new List<RectangleF>( shapeCollection.Count );
        foreach ( IShape shape in shapeCollection )
        {
            locations.Add( shape.Location );
        }

        IImageContext stageContext = null;
        if ( slide.Shapes.StageContext != null )
        {
            stageContext = slide.Shapes.StageContext;
        }

        float dx = 10.0f;
        if ( stageContext != null )
        {
            dx = stageContext.GridSpacing.Width;
        }

        bool offseted = false;
        // Step diagonally by one grid spacing (or 10 units without a stage context) until the
        // rectangle matches no existing shape's location exactly. For example, a shape at (20,20)
        // pasted onto a slide holding shapes at (20,20) and (30,30) with dx 10 lands at (40,40).
        // Only exact rectangle equality counts as a clash, so a different size at the same point
        // is not moved.
        while ( locations.Contains( location ) )
        {
            location.Offset( dx, dx );
            offseted = true;
        }

        if ( stageContext != null && offseted )
        {
            // the location might have changed... make sure it is on a grid line
            // If shape snapping is active, then layer will sort itself out later on.
            location.Location = Layers.PointToGrid( location.X, location.Y, stageContext );
            while ( locations.Contains( location ) )
            {
                location.Offset( dx, dx );
            }
        }

        return location;
    }
    #region Xml Serialization

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void PasteWithFormatting( PasteFormatting pasteFormatting, DrawingTheme drawingTheme )
    {
        switch ( pasteFormatting )
        {
            case PasteFormatting.Relative:
                // Paste keeps source fill & line and matches the location
                break;
            case PasteFormatting.Source:
                // Paste keeps all formatting
                break;
            case PasteFormatting.Destination:
                // Paste keeps current location and uses destination formatting
                Appearance.FlattenHierarchy( OverrideDrawingTheme( drawingTheme ) );
                break;
        }
    }

    /// <summary>
    /// Calculates the location for pasting the shape.
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    protected virtual RectangleF CalculatePasteLocation( ShapePasteEventArgs e )
    {
        RectangleF location = Location;
        location.Offset( e.SlideLocation );

        // Destination formatting keeps the shape at the source location shifted only by the slide
        // location, with no clash offset.
        if ( e.PasteFormatting == PasteFormatting.Destination )
        {
            return location;
        }

        // An empty offset means this is the first shape of the paste; the offset it works out is
        // written back to the event args so the remaining shapes in the same paste move by the
        // same amount and keep their relative layout.
        if ( e.Offset.IsEmpty )
        {
            if ( e.SnapToGrid )
            {
                RectangleF newLocation = PasteLocation( e.Slide, location );
                e.Offset = new PointF( newLocation.Location.X - location.Location.X, newLocation.Location.Y - location.Location.Y );
                location = newLocation;
            }

            // else dont offset the paste shape.
        }
        else
        {
            location.Offset( e.Offset ); //offset by existing offset
        }

        return location;
    }

    /// <summary>
    /// Sets the location of the shape after a Paste operation.
    /// </summary>
    /// <param name="newLocation">The new location for the shape.</param>
    protected virtual void SetPasteLocation( RectangleF newLocation )
    {
        Location = newLocation;
    }

    private void AdjustTimingForPasteDestination( ITime pasteDestination, ShapePasteEventArgs e )
    {
        // Embedded slides keep the shape's own timing.
        if ( pasteDestination is IEmbeddedSlide )
        {
            return; // don't adjust timing when pasting onto a slide.
        }

        // The shape collection and timing properties are recorded in one undo group, so undo
        // restores the timing as it was before the paste.
        using ( IUndoGroup group = UndoManager.BeginUndoGrouping( nameof( AdjustTimingForPasteDestination ), null ) )
        {
            // allow for undo prior addition and adjustment of timing.
            group.Add( e.Slide.Shapes );


            // Start doing timing (suspending individual timing updates is much faster)
            object timingState = pasteDestination.BeginTimingUpdate( "Paste Shape", true );
            try
            {
                group.Add( pasteDestination?.TimingProperties );

                //ensure paste doesnt accidently get applied to TimingBase object.
                /* Issue Start */
                /* This code here sets the start time of the new layer depending on the paste special options that get set, if its null then it will paste at the existing mousedown x offset. */
                /* If keepsourcetime is null it will default to mouse down x offset so there could be problems here if others occur. */
                /* This code also allows the SetSlideStart() method to override and set the start time to 0. */
                /* Paste can now correctly use the mousedown x value or the source copied shapes value depending on if setslidestart / PasteSpecialOptions are set or not. */

                if ( AlwaysShow )
                {
                    // An always-shown shape stretches over the whole destination duration and
                    // keeps its start time.
                    Duration = pasteDestination
                        .TotalDuration; //Will bring you to the expected result 2nd smallest slide being the destinations duration.
                }
                else
                {
                    //This is where allowoverlap comes into play.
                    int newStartTime = e.PasteSpecialOptions?.KeepSourceStartTime == true
                        ? StartTime
                        : pasteDestination.Service.CurrentTime;

                    // The duration is clipped to the end of the timeline unless the source
                    // duration is to be kept; show-until-end shapes are clipped even then. For
                    // example, a start of 4000 and a duration of 3000 on a 5000 timeline give
                    // 1000, or MinDuration if that is larger.
                    if ( e.PasteSpecialOptions?.KeepSourceDuration != true || ShowUntilEnd )
                    {
                        if ( ( newStartTime + Duration ) > pasteDestination.TotalDuration && TimeLayerContext.CanResize )
                        {
                            Duration =
                                Math.Max( pasteDestination.TotalDuration - newStartTime,
                                    TimeLayerContext
                                        .MinDuration ); //ensure shape does not go beyond time base bounds
                        }
                    }

                    StartTime = newStartTime; //Pastes the shape where the source has been selected.
                }
            }
            finally
            {
                // End doing timing - update any attributes in the timeffect layer
                pasteDestination.EndTimingUpdate( timingState, true );

                /* clear triggers and animations for special paste */
                if ( e.PasteSpecialOptions != null )
                {
                    if ( !e.PasteSpecialOptions.KeepSourceAnimations )
                    {
                        animations = null;
                    }

                    if ( !e.PasteSpecialOptions.KeepSourceTriggers )
                    {
                        Triggers?.Clear();
                    }
                }

            }
        }
    }

    private void InitializeIndex( IShape highestSelectedShape )
    {
        if ( highestSelectedShape == null )
        {
            return;
        }

        // The index is taken from the top-level ancestor, because a nested shape's own index
        // counts within its parent rather than the slide.
        Index = ( highestSelectedShape.HasParent ? highestSelectedShape.TopLevelParent : highestSelectedShape ).Index + 1;
        if ( Service.TimeManager != null )
        {
            MakeTimeManagerDirty();
        }
    }

    /// <summary>
    /// Initializes the shape following a paste operation.
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void Paste( ShapePasteEventArgs e )
    {
        PasteWithFormatting( e.PasteFormatting, e.Slide.DrawingTheme );
        ISlideBase destination = e.Slide;

        // When the destination cannot hold dial data, the dial is cleared and reset so no theme
        // dial appearance from the formatting step is kept.
        if ( !DialConversionRules.CanPasteDialData( new DialConvertibleShapeWrapper( this ), destination ) )
        {
            dialData.DialType = default; //since the source did not contain a dial, when the shapes appearance was restored to the theme it would have changed to the theme defined dial appearance;
            dialData.ResetToDefaults();
        }

        // A new Guid and a zero element id are given before the shape joins the destination
        // collection, so it never shares an identifier with its source.
        this.Guid = Guid.NewGuid(); // assign different guid
        // Triggers are renewed here, before states, children and animations are pasted, so
        // hyperlink trigger guids already point at the new trigger copies.
        PasteTriggers( null );
        id = 0; //its in a different shapes context, so element id's get repeated

        //Must be called AFTER PasteWithFormatting as this might resize the shape: this depends on pasting the paste theme.
        RectangleF newLocation = CalculatePasteLocation( e );

        //if the source didnt have a layer, creates a new ShapeLayer for it.
        if ( HasLayer )
        {
            // The old layer belongs to the source collection; a fresh layer is made inside the
            // destination's layers under the layer lock.
            lock ( layerLock )
            {
                Layer = CreateShapeLayer( destination.Shapes.Layers, this );
            }
        }

        //if the paste location is specified by the shapes location.
        //then just add to the particular context.
        if ( !e.IsDuplicateTimeManagerOperation )
        {
            AdjustTimingForPasteDestination( destination as ITime, e ); //slides can only be pasted into the base-layer which is an ITime object. Animations need slide duration...

            // add must be done AFTER timings have been reset.
            destination.Shapes.Add( this );

            InitializeIndex( e.HighestLevelSelectedShape );
        }
        else
        {
            destination.Shapes.Add( this );//properly inserts the shape at the right index
        }

        // Location is set after the shape is in the collection, since its layer and context come
        // from the destination.
        SetPasteLocation( newLocation );
        Select( ShapeSelectionReason.Pasted );

        States.Paste( e );
        Children.Paste();

        Animations.Paste();

        // A cut keeps its morph key. A copy back into the same root slide or scene resets it so
        // two shapes do not share one morph key there.
        if ( !e.IsCut )
        {
            // when copying within the same scene or slide, we want to reset the morph key so that state morph
            // behavior stays intact.
            if ( e.SourceRootSlideGuid == e.Slide?.RootSlide?.Guid )
            {
                ResetMorphKey();
            }
        }
    }

    /// <summary>
    /// Defines the paste triggers for this shape.
    /// </summary>
    /// <param name="excludeTriggers">
    /// An optional list of triggers that should NOT be pasted,
    /// and should be deleted from the source instead.
    /// </param>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void PasteTriggers( List<ITriggerBase> excludeTriggers )
    {
        RenewTriggers( excludeTriggers );
    }

    internal void RenewTriggers( List<ITriggerBase> excludeTriggers )
    {
        // Triggers.Paste gives a table from old trigger guids to new ones. Hyperlinks in this
        // shape and in each state's default shape are moved to the new guids; guids not in the
        // table stay as they are.
        Hashtable TriggerGuids = Triggers.Paste( excludeTriggers );

        List<IShape> shapes = new List<IShape>() { this };
        shapes.AddRange( States.Select( state => state.DefaultShape ) );
        foreach ( ITextBox textBox in new ShapeEnumerable<IShape>( shapes ).OfType<ITextBox>() )
        {
            if ( TriggerGuids != null && textBox.Hyperlinks != null )
            {
                foreach ( ITextHyperlink hyperlink in textBox.Hyperlinks )
                {
                    if ( TriggerGuids.ContainsKey( hyperlink.TriggerGuid ) )
                    {
                        hyperlink.TriggerGuid = (Guid)TriggerGuids[ hyperlink.TriggerGuid ];
                    }
                }
            }
        }
    }

    /// <summary>
    /// The unique identifier of the parent shape guid. 
    /// The parent shape unique identifier only gets deserialized an is used when deserializing shapes by ShapeXDeserializer.
    /// It should not be used before pasting or deserialization is finished as the parent guid depends on what collection the shape is in.
    /// </summary>
    public Guid SerializedParentGuid => serializedparentguid;

    /// <summary>
    /// Gets the assets that this shape uses.
    /// </summary>
    public virtual List<Guid> GetAssetGuids()
    {
        List<Guid> guids = AssetReference.GetAssetGuids().ToList();

        // Picture-fill guids come from the main and additional appearances; the list may hold
        // duplicates and empty guids.
        if ( Appearance.FillType == FillType.Picture )
        {
            guids.Add( Appearance.PictureFill.AssetGuid );
        }

        if ( this is IMultiAppearanceShape multiAppearanceShape )
        {
            guids.AddRange( multiAppearanceShape.AdditionalAppearances.Where( a => a.FillType == FillType.Picture ).Select( a => a.PictureFill.AssetGuid ) );
        }

        States.GetAssetGuids( guids );

        return guids;
    }

    /// <summary>
    /// Updates the assets on this shape.
    /// </summary>
    /// <param name="oldAssetGuid">The asset to replace.</param>
    /// <param name="newAsset">The asset to replace with.</param>
    public virtual void UpdateAsset( Guid oldAssetGuid, IAsset newAsset )
    {
        // History and asset change notices fire only when the reference held the old guid; picture
        // fill and states are updated either way.
        if ( AssetReference.ContainsAssetGuid( oldAssetGuid ) )
        {
            AddHistory( Zaldaren.Design.Properties.Resources.Asset );
            OnAssetChanging( Asset, newAsset );
            AssetReference.UpdateAsset( oldAssetGuid, newAsset );
            Change();
            NotifyAssetChanged();
            MakeDirty();
        }

        if ( Appearance.PictureFill.AssetGuid == oldAssetGuid )
        {
            Appearance.PictureFill.Asset = newAsset;
        }

        States.UpdateAsset( oldAssetGuid, newAsset );
    }

    /// <summary>
    /// Gets all of the variable guids used by this shape.
    /// </summary>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual List<Guid> GetVariableGuids()
    {
        List<Guid> guids = new List<Guid>();
        guids.AddRange( Triggers.GetVariableGuids() );

        foreach ( IShapeState state in States )
        {
            guids.AddRange( state.GetVariableGuids() );
        }

        // Dial variables are only counted when a dial is set.
        if ( DialData.DialType != DialType.None )
        {
            guids.AddRange( DialData.GetVariableGuids() );
        }

        return guids;
    }

    /// <summary>
    /// Updates all of the variables that are referenced by a given shape base.
    /// </summary>
    /// <param name="oldVariable">The variable to replace.</param>
    /// <param name="newVariable">The variable that will replace the referenced variables.</param>
    public virtual void UpdateVariable( IVariable oldVariable, IVariable newVariable )
    {
        Triggers.UpdateVariable( oldVariable, newVariable );
        foreach ( IShapeState state in States )
        {
            state.UpdateVariable( oldVariable, newVariable );
        }
    }

    /// <summary>
    /// Renames a variable that a shape will reference.
    /// </summary>
    /// <param name="variable">The variable whose name is changing.</param>
    /// <param name="oldName">The old name of the variable.</param>
    /// <param name="newName">The new name of the variable.</param>
    public virtual void RenameVariable( IVariable variable, string oldName, string newName )
    {
        Triggers.RenameVariable( variable, oldName, newName );
        foreach ( IShapeState state in States )
        {
            state.RenameVariable( variable, oldName, newName );
        }
    }

    /// <summary>
    /// Gets the list of layout guids that this shape uses.
    /// </summary>
    /// <param name="project">The project.</param>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual List<Guid> GetLayoutGuids( IProject project )
    {
        List<Guid> guids = new List<Guid>();
        IBaseLayout layout = Slide.GetLayoutCore( project );

        // Records the internal guid when the slide refers to the layout that way, and the public
        // guid otherwise.
        if ( layout.InternalGuid == Slide.LayoutGuid )
        {
            guids.Add( layout.InternalGuid );
        }
        else
        {
            guids.Add( layout.Guid );
        }

        return guids;
    }

    /// <summary>
    /// Gets any guids that are used by data for this shape that may need to be exported (e.g. Hotspot Image)
    /// </summary>
    /// <param name="project">The project.</param>
    public virtual IEnumerable<Guid> GetExtraDataGuids( IProject project ) => Enumerable.Empty<Guid>();

    /// <summary>
    /// Gets an extra data object associated with the shape (e.g. a Hotspot Image)
    /// </summary>
    /// <param name="guid">The Guid for the object to get</param>
    /// <returns>An instance of the data object or null if it was not found</returns>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual object GetExtraDataObject( Guid guid ) => null;

    /// <summary>
    /// Sets the extra data object for the shape (e.g. if the image was edited)
    /// </summary>
    /// <param name="extraDataObject">The new data object</param>
    /// <param name="guid">The Guid of the object to replace</param>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void UpdateExtraData( object extraDataObject, Guid guid ) { }

    #endregion


    /// <summary>
    /// Upgrades from Normal to Text autofit 
    /// </summary>
    /// <returns></returns>
    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual bool UpgradeAutofit()
    {
        return false;
    }

    /// <summary>
    /// Downgrades from Text to normal Autofit
    /// </summary>

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void DowngradeAutofit()
    {
    }

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public virtual void ScaleText( float scale ) { }

    [SuppressMessage( "AsyncUsage", "AsyncFixer04:A disposable object used in a fire & forget async call", Justification = "<Pending>" )]
    public Zaldaren.Design.Shapes.MotionPaths.IMotionPath GetDefaultMotionPath() => this.GetMotionPathTriggers( "OnStart" ).LastOrDefault().Value;

    private static ILogger Logger
    {
        // The logger is resolved from the container on first use and then kept.
        get { return cvk ?? ( cvk = ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<Shape>() ); }
    }

    /// <summary>
    /// The thumbnail-dirty bit is never kept in the state field itself; it is read from and
    /// restored into the thumbnail cache, so the serialized value always carries the live flag
    /// while the in-memory field has that bit cleared.
    /// </summary>
    private int SerializedState
    {
        get
        {
            if ( !ThumbnailDirty )
            {
                return state & ~STATE_THUMBNAILDIRTY;
            }

            return state | STATE_THUMBNAILDIRTY;
        }

        set
        {
            // Strip the thumbnail bit before storing so GetState never reports it from a stale
            // serialized value; the cache becomes the single owner of that flag.
            state = value & ~STATE_THUMBNAILDIRTY;
            thumbnailCache.RestoreDirtyState( ( value & STATE_THUMBNAILDIRTY ) != 0 );
        }
    }

    protected bool GetState( int flag )
    {
        return ( state & flag ) != 0;
    }

    /// <summary>
    /// Sets or resets the specified flag(s) in the current state.
    /// </summary>
    /// <param name="flag">combination of bits referring to the status flags.</param>
    /// <param name="value">true to set the bits to report; false to clear.</param>
    protected void SetState( int flag, bool value )
    {
        if ( value )
        {
            // Setting and clearing are idempotent, so calling with a flag already in the wanted
            // state changes nothing. Passing several bits at once sets or clears all of them
            // together.
            state = ( state | flag );
        }
        else
        {
            state = ( state & ~flag );
        }
    }

    /// <summary>
    /// Gets the Quickstyles to be associated with this shape.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Advanced )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public virtual QuickStyleType QuickStyleType => QuickStyleType.Shape;

    /// <summary>
    /// Specifies a group that this shape belongs to.
    /// </summary>
    public virtual ShapeGroup ShapeGroup => ShapeGroup.None;
}
