/*
 * Implements a picture shape whose crop, zoom, scale factors, blend operation and naming flag are
 * read and written through Model, so the data model persists them. Setting Asset checks the new
 * image, fits the shape to it and resets the crop. GetImage serves display-sized copies of the
 * image from the resource cache, keyed by imageguid. Interactive cropping measures shape moves
 * against a baseline that SaveCrop records, using scale factors that OnSizeChanged and
 * UpdateImageLocation keep current. Publishing runs through ExportMetafile, which writes either
 * vector data or the metafile set built by GetMetaInfo and cached by ExportEmf, with states and
 * adornments exported by Export and ExportObjectStates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Caching;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.SwfGen;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Utility;
using DataModelDesign = Zaldaren.DataModel.Design;
using Enums = Zaldaren.DataModel.Enums;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Zaldaren.Design.DataModel.Shapes
{
    /// <summary>
    /// Abstract picture shape over a TModel derived from PictureShapeModel. Persisted picture
    /// settings live in Model; runtime state stays in fields. That runtime state is the crop
    /// baseline, the preferred location, the image cache key and the compression settings.
    /// </summary>
    [Serializable]
    public abstract class Picture<TModel> : Shape<TModel>, IAssetInfo, IChangePicture, IPictureFormat, IShapeInitializesFromAsset, IPictureShape, IPictureShapePrivateData
        where TModel : DataModelDesign.Shapes.PictureShapeModel, new()
    {
        /// <summary>
        /// Entry names read by LegacySetObjectData from older serialized pictures; the image guid
        /// name is also used for history data. The crop flag is read under the literal "cropped"
        /// next to these.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Zoom = "zoom";
            public const string ImageIsSet = "imageisset";
            public const string CropRectangle = "croprectangle";
            public const string ScaleFactorX = "scalefactorx";
            public const string ScaleFactorY = "scalefactory";
            public const string UseFileNameForShapeName = "useFileNameForShapeName";
            public const string FreeForm = "freeform";
            public const string BlendOperation = "blendoperation";
            public const string ImageGuid = "imageguid";
        }

        /// <summary>
        /// Gap between the zoom button and the shape's left and bottom edges, used by
        /// InitializeStageObject.
        /// </summary>
        internal const int ZoomIconMargin = 11;
        /// <summary>
        /// Backing flag for crop mode. It is changed only through Cropping, so thumbnails, the
        /// preferred location and the scale-factor history step follow each change.
        /// </summary>
        private bool _cropping = false;
        /// <summary>
        /// Slide whose appearance events this picture is subscribed to. It is kept so that
        /// OnOwnerChanged and DisposeManagedResources unsubscribe from the same object.
        /// </summary>
        private ISlideBase _slide;

        /// <summary>
        /// Container handed to the placeholder Initialize overload; this picture keeps it and
        /// disposes it in DisposeManagedResources.
        /// </summary>
        private IImageContainer initialImageContainer = null;

        private readonly Metafile _metafile;

        /// <summary>
        /// Measures the full-size image and caches its bounds. It is cleared when the asset changes
        /// or the shape is restored, so ImageBounds is measured again from GetFullImage.
        /// </summary>
        private readonly IImageBoundsCache imageBoundsCache;

        /// <summary>
        /// Identity of the current image in the resource cache. GetImage builds its keys from it,
        /// and the Asset setter replaces it, so entries made for the old asset are no longer found.
        /// It is written with history data.
        /// </summary>
        [SerializationTestIgnore]
        private Guid imageguid = Guid.NewGuid();

        /// <summary>
        /// Rectangle a replacement image is fitted into. GetPreferredLocation fills it lazily from
        /// Location, entering crop mode sets it if it is empty, every move overwrites it, and
        /// ResetPreferredLocation clears it.
        /// </summary>
        protected RectangleF preferredlocation = RectangleF.Empty;

        /// <summary>
        /// Replaces the asset and lays the shape out for the new image, all under SyncRoot. A
        /// candidate whose image is null is ignored silently. One whose image throws while loading
        /// shows an unsupported-image warning and is also ignored, so the old asset stays.
        /// Assigning null clears the asset with no layout and only marks the shape dirty.
        /// </summary>
        public override IAsset Asset
        {
            get
            {
                lock (SyncRoot)
                {
                    return base.Asset;
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    if (Asset != value)
                    {
                        // Read before anything changes: whether an image was already shown decides
                        // below between refitting the current frame and centring a first image on
                        // the stage.
                        Zaldaren.DataModel.SimpleTypes.BooleanValue priorImageGuidValue = Model.ImageIsSet;

                        // Verify that the new asset is an Image
                        if (value != null)
                        {
                            try
                            {
                                // The candidate's image is loaded only to test it; the using block
                                // disposes it at once.
                                using (var imageHolder = value.GetImage())
                                {
                                    if (imageHolder?.Image == null)
                                        return;
                                }
                            }
                            catch
                            {
                                Assets.WarnUnsupportedImage(value.Source);
                                return;
                            }
                        }

                        // Note: We need the previous Image so that we know where to center it below
                        //       and we need that to make any adjustments to the crop rectangle.
                        using (IImageContainer priorImageContainer = GetImage())
                        {
                            base.Asset = value;

                            // The bounds cache and the cache guid are reset before GetImage runs
                            // again, so the new image is measured afresh and no entry cached for
                            // the old asset is returned.
                            imageBoundsCache.Clear();
                            imageguid = Guid.NewGuid();

                            // Stays true unless the placeholder branch re-crops the image itself.
                            // OnPictureChanged resets the crop only when this is true.
                            var pictureChanged = true;

                            using (IImageContainer newImageContainer = GetImage())
                            {
                                Image newImage = newImageContainer?.Image;

                                if (newImage != null)
                                {
                                    Model.ImageIsSet = true;

                                    // Layer changes are batched between BeginUpdate and EndUpdate;
                                    // the finally block closes the batch even if placement throws.
                                    var layers = (ThreadSafeList<Zaldaren.Drawing.Imaging.Layer>)Layer.Layers;
                                    layers.BeginUpdate();
                                    try
                                    {
                                        if (priorImageGuidValue)
                                        {
                                            // While a slide is being pasted the pasted picture
                                            // keeps its stored frame, so no refitting happens.
                                            if (ProjectProvider.CurrentScene == null || !ProjectProvider.CurrentScene.SlidePasting)
                                            {
                                                // A picture that came from a placeholder is fitted
                                                // and cropped again into its current frame. That
                                                // sets a fresh crop, so the crop reset after the
                                                // change is skipped.
                                                if (FromPlaceholder)
                                                {
                                                    CenterOrCropPlaceholderImage(Location);
                                                    pictureChanged = false;
                                                }
                                                else
                                                {
                                                    // A picture that is not from a placeholder fits the
                                                    // new image into its preferred location and gets new
                                                    // scale factors.
                                                    UpdateImageLocation(newImage, priorImageContainer?.Image);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // First image: the shape takes the image's preferred
                                            // size, which by default is shrunk to fit the slide,
                                            // and is centred on the stage.
                                            var newSize = GetPreferredSize(newImage);
                                            Layer.CenterOnStage(new RectangleF(0, 0, newSize.Width, newSize.Height));
                                        }

                                        // A colour key picked for the old image is dropped for the
                                        // new one.
                                        ColorKey = Color.Empty;
                                    }
                                    finally
                                    {
                                        layers.EndUpdate();
                                    }

                                    OnPictureChanged(pictureChanged);
                                }
                            }
                        }

                        // Runs for every accepted change, including a change to null.
                        MakeDirty();
                    }
                }
            }
        }

        protected override bool IncludeMasterPlaceholders => false;
        public override bool ShowUICues => true;
        /// <summary>
        /// Ungrouping is offered only for metafile assets, and then only when the shape has a
        /// metafile or the base shape allows it.
        /// </summary>
        public override bool CanUngroup
        {
            get
            {
                if (!AssetTypeCalculator.IsMetaFile(Asset.AssetType))
                    return false;

                return this.HasMetafile() || base.CanUngroup;
            }
        }
        /// <summary>
        /// A freeform picture gets the Freeform default name and never takes the name of its file.
        /// </summary>
        public bool Freeform => Model.FreeForm;

        public override bool CanChangeShapeType => false;
        public bool HasTransparency { get; }

        /// <summary>
        /// A renderer means the picture has an outline shape. That centres the pen, counts as an
        /// effect, skips the 3D format in vector export and makes the published picture lossless
        /// with alpha.
        /// </summary>
        public bool DrawAsShape => Renderer != null;

        /// <summary>
        /// Shape width over the image's pixel width, e.g. 300 / 600 = 0.5. The value is negative
        /// for a shape with negative width.
        /// </summary>
        public float ScaleX => Width / ImageBounds.Width;

        public float ScaleY => Height / ImageBounds.Height;

        IPictureShapePrivateData IPictureShape.PrivatePictureShapeData => this;

        /// <summary>
        /// Factor from image pixels to shape units, stored in Model.Crop.
        /// GetCropRectangleFromLocation divides shape offsets by it to get image offsets.
        /// </summary>
        float IPictureShapePrivateData.ScaleFactorX
        {
            get
            {
                return Convert.ToSingle(Model.Crop.ScaleFactorX);
            }
            set
            {
                Model.Crop.ScaleFactorX = value;
            }
        }

        float IPictureShapePrivateData.ScaleFactorY
        {
            get
            {
                return Convert.ToSingle(Model.Crop.ScaleFactorY);
            }
            set
            {
                Model.Crop.ScaleFactorY = value;
            }
        }

        /// <summary>
        /// Location and crop rectangle recorded by SaveCrop; crop-mode resizing is measured from
        /// this baseline.
        /// </summary>
        RectangleF IPictureShapePrivateData.LastLocation => lastlocation;
        RectangleF IPictureShapePrivateData.LastCropRect => lastcroprect;
        internal RectangleF lastcroprect = RectangleF.Empty;
        internal RectangleF lastlocation = RectangleF.Empty;

        /// <summary>
        /// Pixel bounds of the full-size image as measured by imageBoundsCache, read under
        /// SyncRoot.
        /// </summary>
        public RectangleF ImageBounds
        {
            get
            {
                lock (SyncRoot)
                {
                    return imageBoundsCache.Bounds;
                }
            }
        }

        /// <summary>
        /// Aspect-ratio locking is off while cropping, so crop handles can change width and height
        /// separately; the stored setting applies again once crop mode ends.
        /// </summary>
        public override bool LockAspectRatio
        {
            get
            {
                if (Cropping)
                    return false;
                return base.LockAspectRatio;
            }

            set
            {
                base.LockAspectRatio = value;
            }
        }

        protected override StockImages TimeLayerIconType => StockImages.Landscape_picture;

        /// <summary>
        /// True when any linked picture is in crop mode. This picture, the default picture of any
        /// of its states, or, for a state picture, the owning picture or any of that picture's
        /// state pictures all count. The search stops at the first one found.
        /// </summary>
        public bool IsCropping
        {
            get
            {
                bool result = Cropping;
                if (!result)
                {
                    if (HasStates)
                    {
                        foreach (IShapeState state in States.AsReadOnly())
                        {
                            var pic = state.DefaultShape as IPictureShape;
                            if (pic != null && pic.Cropping)
                            {
                                result = true;
                                break;
                            }
                        }
                    }

                    if (!result && IsStateShape)
                    {
                        var state = Slide as IShapeState;
                        if (state != null)
                        {
                            var pic = state.Shape as IPictureShape;
                            if (pic != null)
                            {
                                if (pic.Cropping)
                                {
                                    result = true;
                                }
                                else
                                {
                                    foreach (var stateState in state.Shape.States.AsReadOnly())
                                    {
                                        pic = stateState.DefaultShape as IPictureShape;
                                        if (pic != null && pic.Cropping)
                                        {
                                            result = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Entering crop mode suspends thumbnail updates, makes the current location the preferred
        /// one if none is set, clears the render cache and repaints; leaving resumes thumbnails.
        /// Assigning the current value does nothing.
        /// </summary>
        public bool Cropping
        {
            get
            {
                return _cropping;
            }

            set
            {
                if (_cropping != value)
                {
                    _cropping = value;
                    if ((_cropping))
                        SuspendThumbnailUpdate();
                    else
                        ResumeThumbnailUpdate();

                    if ((_cropping) && preferredlocation.IsEmpty)
                        preferredlocation = Location;

                    base.ClearCache();
                    Invalidate(DirtyReason.Unknown);

                    // On the first crop of an uncropped picture the scale factors become shape
                    // size over image size. For example, a 300×200 shape showing a 600×400 image
                    // gives 0.5 and 0.5. The current pair is handed to RegisterUndo through the
                    // getter.
                    if (_cropping && !(Cropped))
                    {
                        SizeF CurrentSize = Size;
                        RectangleF imageSize = ImageBounds;

                        // Store the current crop scale factors to the history stack
                        this.RegisterUndo(oldValue =>
                        {
                            Model.Crop.ScaleFactorX = oldValue.Item1;
                            Model.Crop.ScaleFactorY = oldValue.Item2;
                        }, () => (Model.Crop.ScaleFactorX.Value, Model.Crop.ScaleFactorY.Value), (CurrentSize.Width / imageSize.Width, CurrentSize.Height / imageSize.Height), Properties.Resources.CropPicture);
                    }
                }
            }
        }

        /// <summary>
        /// Crop in image pixels. An empty stored crop stands for the whole image and is returned as
        /// the image bounds placed at the origin, e.g. (0, 0, 800, 600).
        /// </summary>
        public RectangleF CropRectangle
        {
            get
            {
                lock (SyncRoot)
                {
                    if (Model.Crop.Crop.IsEmpty)
                    {
                        var imageBounds = ImageBounds;
                        var size = imageBounds.Size;
                        return new RectangleF(0, 0, size.Width, size.Height);
                    }
                    else
                    {
                        return Model.Crop.Crop;
                    }
                }
            }

            set
            {
                // A changed crop goes through RegisterUndo as the pair (value, true). The lambda
                // assigns both the crop and Cropped from the pair it gets, so setting a crop also
                // marks the picture cropped.
                if (Model.Crop.Crop != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Crop.Crop.Value = oldValue.Item1;
                        Cropped = oldValue.Item2;
                    }, () => (Model.Crop.Crop.Value, Cropped), (value, true), "CropRectangle");
                }
            }
        }

        /// <summary>
        /// Whether a crop is applied, stored in Model.Crop. The registered lambda also copies the
        /// flag to the default picture of every state.
        /// </summary>
        public bool Cropped
        {
            get
            {
                return Model.Crop.IsCropped;
            }

            set
            {
                if (Cropped != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Crop.IsCropped = oldValue;

                        //update the states if we have any states, this is a workaround so dragging doesn't
                        //update the states accidentally
                        if (HasStates)
                        {
                            foreach (IShapeState state in States.AsReadOnly())
                            {
                                var pic = state.DefaultShape as IPictureShape;
                                if (pic != null)
                                {
                                    pic.Cropped = oldValue;
                                }
                            }
                        }
                    }, () => Cropped, value, "Cropped");
                }
            }
        }

        public PictureCrop PictureCrop { get; set; } = null;

        protected override string DefaultName => Freeform ? Properties.Resources.Freeform : base.DefaultName;

        private bool UseFileNameForShapeName
        {
            get { return Model.UseFileNameForShapeName; }
            set { Model.UseFileNameForShapeName = value; }
        }

        /// <summary>
        /// A custom name wins. Otherwise a picture that is not freeform and has the file-name flag
        /// set takes the file part of the asset's original file name, e.g. "photo.png". Otherwise
        /// the base name is used. Assigning a name clears the flag.
        /// </summary>
        public override string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(CustomName))
                {
                    return CustomName;
                }

                if (!Freeform)
                {
                    if (UseFileNameForShapeName)
                    {
                        var assetInfo = Asset;

                        if ((assetInfo != null) && !string.IsNullOrEmpty(assetInfo.OriginalFilename))
                            return Path.GetFileName(assetInfo.OriginalFilename);
                    }
                }

                return base.Name;
            }
            set
            {
                UseFileNameForShapeName = false;
                base.Name = value;
            }
        }

        #region GetImage

        /// <summary>
        /// Image at scale 1 for the global paint state.
        /// </summary>
        public IImageContainer GetImage()
        {
            return GetImage(PaintState.Global, 1);
        }

        /// <summary>
        /// Returns an image of the asset sized for display, reusing the resource cache under
        /// SyncRoot. The key is the unique key of imageguid, plus the scale when it is not 1, plus
        /// "_w" for EMF or WMF assets outside publishing, so each variant is cached on its own.
        /// Returns null when there is no cache, no asset or no image.
        /// </summary>
        public IImageContainer GetImage(PaintState paintState, float scale)
        {
            lock (SyncRoot)
            {
                if (Cache == null)
                {
                    return null;
                }

                string key = CommonUtils.GetUniqueKey(imageguid);
                if (!FloatingPointHelper.Equal(scale, 1, 1e-05))
                {
                    key += scale.ToString();
                }

                IAsset asset = Asset;
                if (asset == null)
                {
                    return null;
                }

                if ((paintState & PaintState.Publish) == 0 && (asset.AssetType == Enums.AssetType.Emf || asset.AssetType == Enums.AssetType.Wmf))
                {
                    key += "_w";
                }

                var cachedContainer = ((IResourceCache)Cache)[key] as ImageContainer;
                Image image = cachedContainer?.Image;
                // A cached image is reused only if its largest side reaches the smaller of
                // GetMaxSize(scale) and the image bounds' largest side. For example, with a cached
                // 800, a GetMaxSize of 1200 and bounds of 1000 the limit is 1000, so the image is
                // loaded again. PaintState.AnySize skips this check.
                if (image != null && (paintState & PaintState.AnySize) == 0)
                {
                    int cachedMax = Math.Max(Math.Abs(image.Width), Math.Abs(image.Height));
                    RectangleF bounds = ImageBounds;
                    int maxSize = GetMaxSize(scale);
                    int boundsMax = (int)Math.Max(Math.Abs(bounds.Width), Math.Abs(bounds.Height));
                    maxSize = Math.Min(maxSize, boundsMax);
                    if (cachedMax < maxSize)
                    {
                        image = null;
                    }
                }

                if (image != null)
                {
                    return new CachedImageContainer((IImageContainer)cachedContainer, true);
                }

                // A cache miss loads the image at GetMaxSize(scale) and marks the image as set. A
                // clone goes into the cache and is returned inside a CachedImageContainer, while
                // the loaded container is disposed when the using block ends.
                using (IImageContainer container = asset.GetImage(GetMaxSize(scale), false))
                {
                    image = container?.Image;
                    if (image != null)
                    {
                        Model.ImageIsSet = true;
                        IImageContainer clone = container.Clone();
                        return new CachedImageContainer(clone, ((IResourceCache)Cache).Add(key, clone, ResourceCache.DefaultSlidingTime));
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Loads the asset's image with a size argument of 0, bypassing the resource cache; the
        /// caller disposes the container. Returns null without an asset.
        /// </summary>
        public IImageContainer GetFullImage()
        {
            lock (SyncRoot)
            {
                return Asset?.GetImage(0, false);
            }
        }

        #endregion

        #region SetImage

        /// <summary>
        /// Sets the picture by creating a new Asset from the specified image
        /// </summary>
        /// <param name="value"></param>
        public void SetImage(System.Drawing.Image value)
        {
            // Goes through the Asset setter, so the shape is laid out again for the new image.
            Asset = Slide.Project.Assets.CreateAsset(value);
        }

        #endregion

        protected override System.Type LayerType => typeof(PictureLayer);

        /// <summary>
        /// With an outline renderer the pen is centred on the path; a plain picture draws its
        /// border outside the image.
        /// </summary>
        public override PenAlignment PenAlignment => DrawAsShape ? PenAlignment.Center : PenAlignment.Outset;

        public Enums.BlendOperation BlendOperation
        {
            get { return Model.BlendOperation; }
            set { Model.BlendOperation = value; }
        }

        /// <summary>
        /// Zoom used when Model.Zoom holds no explicit choice: the placeholder's default, and false
        /// when there is no placeholder.
        /// </summary>
        public virtual bool DefaultZoom => Placeholder != null && Placeholder.DefaultZoom;

        /// <summary>
        /// A state picture that shares its root picture's asset reports the root's zoom. Otherwise
        /// an explicit True or False in Model wins, and None falls back to DefaultZoom.
        /// </summary>
        public bool Zoom
        {
            get
            {
                if (IsPartOfState && HasRootShapePictureWithSameAssetGuid)
                {
                    return ((IPictureShape)RootShape).Zoom;
                }

                if (Model.Zoom == Enums.BoolState.None)
                {
                    return DefaultZoom;
                }

                return Model.Zoom == Enums.BoolState.True;
            }
            set
            {
                var zoom = value ? Enums.BoolState.True : Enums.BoolState.False;

                // The lambda changes Model.Zoom only when it differs, raising OnZoomChanged and
                // marking the shape dirty. A state picture that shares the root's asset also
                // passes the value to the root picture.
                this.RegisterUndo(oldValue =>
                {
                    if (Model.Zoom != oldValue)
                    {
                        Model.Zoom = oldValue;
                        OnZoomChanged(EventArgs.Empty);
                        MakeDirty();
                    }

                    if (IsPartOfState && HasRootShapePictureWithSameAssetGuid)
                    {
                        ((IPictureShape)RootShape).Zoom = oldValue == Enums.BoolState.True;
                    }
                }, () => Model.Zoom.Value, zoom, Properties.Resources.Zoom);
            }
        }

        /// <summary>
        /// True when the root shape is a picture with the same asset guid; zoom is then shared with
        /// that root.
        /// </summary>
        private bool HasRootShapePictureWithSameAssetGuid => RootShape is IPictureShape picShape && AssetGuid == picShape.AssetGuid;

        /// <summary>
        /// Zoom can be published only when zoom is on and the shown region is larger than the shape
        /// in some dimension. The shown region is the crop when cropped, otherwise the whole image.
        /// For example, a 1200×800 image in a 600×400 shape can zoom, but not in a 1200×800 shape.
        /// </summary>
        public bool CanZoom
        {
            get
            {
                lock (SyncRoot)
                {
                    var bounds = ImageBounds;
                    if (Cropped)
                    {
                        RectangleF crop = CropRectangle;
                        return Zoom && (crop.Width > Width || crop.Height > Height);
                    }
                    return Zoom && (bounds.Width > Width || bounds.Height > Height);
                }
            }
        }

        /// <summary>
        /// A picture without an asset is never published.
        /// </summary>
        public override bool CanPublish => base.CanPublish && HasAsset;

        /// <summary>
        /// When cropped, returns the full image bounds times the stored scale factors, i.e. the
        /// whole image at the current scale; e.g. 800×600 at 0.5 gives 400×300.
        /// </summary>
        public override SizeF AssetSize
        {
            get
            {
                if (Cropped)
                {
                    return new SizeF(ImageBounds.Width * Convert.ToSingle(Model.Crop.ScaleFactorX), ImageBounds.Height * Convert.ToSingle(Model.Crop.ScaleFactorY));
                }
                else
                {
                    return base.AssetSize;
                }
            }
        }

        public override string PluralTriggerDescription => Properties.Resources.ThePictures;
        protected override string DefaultTypeName => Properties.Resources.Picture;

        /// <summary>
        /// Filled by EnsureCompressionSettings before each metafile export from the current bitmap.
        /// It is null for other images, and GetMetaInfo and ExportToSwf read it.
        /// </summary>
        internal ImageCompressionSettings CompressionSettings { get; private set; } = null;

        public virtual bool OptimizeAsset => true;
        public override eAccType DefaultAccType => eAccType.image;

        /// <summary>
        /// Picture adjustments are held by the appearance's picture fill; this and the properties
        /// below pass straight through to it.
        /// </summary>
        public Enums.PictureContrast Contrast
        {
            get { return PictureFormat.Contrast; }
            set { PictureFormat.Contrast = value; }
        }

        public float ContrastLevel
        {
            get { return PictureFormat.ContrastLevel; }
            set { PictureFormat.ContrastLevel = value; }
        }

        public Enums.PictureBrightness Brightness
        {
            get { return PictureFormat.Brightness; }
            set { PictureFormat.Brightness = value; }
        }

        public float BrightnessLevel
        {
            get { return PictureFormat.BrightnessLevel; }
            set { PictureFormat.BrightnessLevel = value; }
        }

        public Enums.PictureRecolor Recolor
        {
            get { return PictureFormat.Recolor; }
            set { PictureFormat.Recolor = value; }
        }

        public ThemeColor RecolorVariation
        {
            get { return PictureFormat.RecolorVariation; }
            set { PictureFormat.RecolorVariation = value; }
        }

        public Enums.PictureRecolorType RecolorType => PictureFormat.RecolorType;

        public Enums.BlendMode BlendMode
        {
            get { return PictureFormat.BlendMode; }
            set { PictureFormat.BlendMode = value; }
        }

        public ThemeColor BlendColor
        {
            get { return PictureFormat.BlendColor; }
            set { PictureFormat.BlendColor = value; }
        }

        RectangleF IPictureShape.LastLocation => lastlocation;

        /// <summary>
        /// The picture fill of the shape's appearance, which holds contrast, brightness, recolour
        /// and blend settings.
        /// </summary>
        private IPictureFormat PictureFormat => Appearance.PictureFill;

        /// <summary>
        /// Sets up the bounds cache over GetFullImage and subscribes to theme colour changes;
        /// DisposeManagedResources unsubscribes.
        /// </summary>
        protected Picture(TModel model)
            : base(model)
        {
            imageBoundsCache = new ImageBoundsCache(this, GetFullImage, new Design.Shapes.ImageMeasurer());

            CompressionSettings = null;
            ThemesProvider.Current.ThemeColorsChanged += new ThemeColorsEventHandler(Themes_ThemeColorsChanged);
        }

        /// <summary>
        /// Deserialization constructor; sets up the same cache and subscription as the model
        /// constructor.
        /// </summary>
        protected Picture(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            imageBoundsCache = new ImageBoundsCache(this, GetFullImage, new Design.Shapes.ImageMeasurer());

            CompressionSettings = null;
            ThemesProvider.Current.ThemeColorsChanged += new ThemeColorsEventHandler(Themes_ThemeColorsChanged);
        }

        /// <summary>
        /// Releases event subscriptions to the theme provider and the slide appearance, and
        /// disposes the image container kept from placeholder initialization.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            ThemesProvider.Current.ThemeColorsChanged -= Themes_ThemeColorsChanged;

            if (_slide != null)
            {
                _slide.Appearance.AppearanceChanged -= Appearance_AppearanceChanged;
                _slide = null;
            }

            initialImageContainer?.Dispose();
            initialImageContainer = null;
        }

        /// <summary>
        /// A new picture is named after its type and keeps its aspect ratio by default.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
            LockAspectRatio = true;
        }

        /// <summary>
        /// Forwards to the full overload with no download address and no initial size.
        /// </summary>
        public virtual void Initialize(ISlideBase slide, System.Drawing.Image image, string customName = null)
        {
            Initialize(slide, image, null, null, customName);
        }

        /// <summary>
        /// Forwards to the full overload without an initial size.
        /// </summary>
        public virtual void Initialize(ISlideBase slide, System.Drawing.Image image, Uri downloadUri, string customName = null)
        {
            Initialize(slide, image, downloadUri, null, customName);
        }

        /// <summary>
        /// Forwards to the full overload without a download address.
        /// </summary>
        public void Initialize(ISlideBase slide, System.Drawing.Image image, Size? initialSize, string customName = null)
        {
            Initialize(slide, image, null, initialSize, customName);
        }

        /// <summary>
        /// Creates the asset from the image and places the picture on the slide; a null image
        /// throws before anything changes. A custom name takes the asset's file extension, e.g.
        /// "Logo" becomes "Logo.png" for a PNG asset. A download address becomes the asset's
        /// original file name and source.
        /// </summary>
        public void Initialize(ISlideBase slide, System.Drawing.Image image, Uri downloadUri, Size? initialSize, string customName = null)
        {
            if (image is null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            Initialize(slide);
            Asset = Slide.Project.Assets.CreateAsset(image, mutableAsset =>
            {
                if (!string.IsNullOrWhiteSpace(customName))
                {
                     mutableAsset.DisplayName = Path.ChangeExtension(customName, mutableAsset.AssetFileExtension);
                }

                if (downloadUri != null)
                {
                    mutableAsset.OriginalFilename = downloadUri.OriginalString;
                    mutableAsset.Source = mutableAsset.OriginalFilename;
                }
            }, GetMaxImageSizeOverride(image));

            if (initialSize != null)
            {
                Size = initialSize.Value;
            }

            Center();
            SelectOnly(ShapeSelectionReason.Added);
        }

        /// <summary>
        /// Creates an asset from the file and goes through the asset overload, so the same type
        /// checks apply; a null file name throws.
        /// </summary>
        public void Initialize(ISlideBase slide, string fileName, string customName = null)
        {
            if (fileName is null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            Initialize(slide, slide.Project.Assets.CreateAsset(fileName, mutableAsset =>
            {
                if (!string.IsNullOrWhiteSpace(customName))
                {
                     mutableAsset.DisplayName = Path.ChangeExtension(customName, mutableAsset.AssetFileExtension);
                }
            }));
        }

        /// <summary>
        /// Accepts only raster image assets. A null asset throws ArgumentNullException and a vector
        /// or non-image asset ArgumentException, both before the shape is changed.
        /// </summary>
        public void Initialize(ISlideBase slide, IAsset asset)
        {
            if (asset is null)
            {
                throw new ArgumentNullException(nameof(asset));
            }

            if (!AssetTypeCalculator.IsImage(asset.AssetType) || AssetTypeCalculator.IsVector(asset.AssetType))
            {
                throw new ArgumentException("Attempting to initialize a Picture with an invalid Asset type", nameof(asset));
            }

            Initialize(slide);
            Asset = asset;
            Center();
            SelectOnly(ShapeSelectionReason.Added);
        }

        /// <summary>
        /// Fills a placeholder from a file. The picture takes the placeholder's place first, then
        /// the asset is set, then the outline and crop come from the placeholder.
        /// </summary>
        public void Initialize(IPlaceholder placeHolder, string fileName, string customName = null)
        {
            if (fileName is null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            Initialize(placeHolder);

            Asset = Slide.Project.Assets.CreateAsset(fileName, mutableAsset =>
            {
                if (!string.IsNullOrWhiteSpace(customName))
                {
                     mutableAsset.DisplayName = Path.ChangeExtension(customName, mutableAsset.AssetFileExtension);
                }
            });

            InitializePlaceholderRenderer(placeHolder);
        }

        /// <summary>
        /// Same as the file overload but from an in-memory image.
        /// </summary>
        internal void Initialize(IPlaceholder placeHolder, System.Drawing.Image image, string customName = null)
        {
            Initialize(placeHolder);
            Asset = Slide.Project.Assets.CreateAsset(image, mutableAsset =>
            {
                if (!string.IsNullOrWhiteSpace(customName))
                {
                     mutableAsset.DisplayName = Path.ChangeExtension(customName, mutableAsset.AssetFileExtension);
                }
            });

            InitializePlaceholderRenderer(placeHolder);
        }

        /// <summary>
        /// The container passes to this picture, which disposes it when disposed; its image becomes
        /// the new asset.
        /// </summary>
        public void Initialize(IPlaceholder placeHolder, IImageContainer imageContainer, string customName = null)
        {
            initialImageContainer = imageContainer;

            Initialize(placeHolder, imageContainer.Image, customName);
        }

        /// <summary>
        /// Subclasses can cap the size of the image stored for a new asset; null sets no cap.
        /// </summary>
        protected virtual int? GetMaxImageSizeOverride(System.Drawing.Image image)
        {
            return null;
        }

        /// <summary>
        /// Copies the placeholder's outline renderer, if any, with VertexSet cleared. It then fits
        /// and crops the image into the placeholder's bounds and selects the picture. It must run
        /// after the asset is set, since the fitting measures the image.
        /// </summary>
        private void InitializePlaceholderRenderer(IPlaceholder placeHolder)
        {
            if (placeHolder.Renderer != null)
            {
                Renderer = placeHolder.Renderer.Clone(this);
                if (Renderer is IDrawingShapeRenderer renderer)
                {
                    renderer.VertexSet = false;
                }
            }

            CenterOrCrop(placeHolder);
            SelectOnly(ShapeSelectionReason.Added);
        }

        /// <summary>
        /// Reads one entry of an older serialized picture into Model and returns true at the first
        /// matching name, so each entry is consumed once. The image guid is taken only when the
        /// streaming context is a HistoryState.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            if (entry.GetEnumValue(SerializationConstants.Zoom, Model.Zoom))
                return true;

            if (entry.GetBoolean(c, SerializationConstants.ImageIsSet, Model.ImageIsSet))
                return true;

            if (entry.GetBoolean(c, "cropped", Model.Crop.IsCropped))
                return true;

            if (entry.GetRectangleF(c, SerializationConstants.CropRectangle, Model.Crop.Crop))
                return true;

            if (entry.GetSingle(c, SerializationConstants.ScaleFactorX, Model.Crop.ScaleFactorX))
                return true;

            if (entry.GetSingle(c, SerializationConstants.ScaleFactorY, Model.Crop.ScaleFactorY))
                return true;

            if (entry.GetBoolean(c, SerializationConstants.UseFileNameForShapeName, Model.UseFileNameForShapeName))
                return true;

            if (entry.GetBoolean(c, SerializationConstants.FreeForm, Model.FreeForm))
                return true;

            if (entry.GetEnumValue(SerializationConstants.BlendOperation, Model.BlendOperation))
                return true;

            if (context.Context is HistoryState && entry.GetGuid(c, SerializationConstants.ImageGuid, ref imageguid))
                return true;

            return false;
        }

        /// <summary>
        /// Writes the image guid next to the model data.
        /// </summary>
        protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetModelObjectData(info, context);

            // Add History Data
            info.AddValue(SerializationConstants.ImageGuid, imageguid);
        }
        /// <summary>
        /// Reads the image guid back after the model data, passing the current guid with it.
        /// </summary>
        protected override void SetModelObjectData(ModelSerializer<TModel> modelSerializer,
            SerializationInfo info, StreamingContext context, bool isNew = false)
        {
            base.SetModelObjectData(modelSerializer, info, context, isNew);

            // Add History Data
            imageguid = info.GetGuid(SerializationConstants.ImageGuid, imageguid);
        }

        /// <summary>
        /// The next image replacement then fits into the location the shape has at that time.
        /// </summary>
        public void ResetPreferredLocation()
        {
            preferredlocation = RectangleF.Empty;
        }

        /// <summary>
        /// Records the crop baseline that GetCropRectangleFromLocation measures later changes from:
        /// the layer's crop offset is reset and the current crop and location stored. The default
        /// picture of every state records its own baseline too.
        /// </summary>
        public void SaveCrop()
        {
            (Layer as PictureLayer)?.ResetLastCropOffset();

            lastcroprect = CropRectangle;
            lastlocation = Location;

            if (HasStates)
            {
                foreach (IShapeState state in States.AsReadOnly())
                {
                    var pic = state.DefaultShape as IPictureShape;
                    if (pic != null)
                    {
                        pic.SaveCrop();
                    }
                }
            }
        }

        /// <summary>
        /// Restores default formatting in one undo group: opacity 100, default picture format, no
        /// colour key, the original size if asked and no outline renderer. The shape is marked
        /// dirty after the group closes.
        /// </summary>
        public void Reset(bool resetSize)
        {
            lock (SyncRoot)
            {
                using (UndoManager.BeginUndoGrouping(Properties.Resources.ResetPicture, null))
                {
                    Opacity = 100;
                    Appearance.ResetPictureFormat();
                    ColorKey = Color.Empty;
                    if (resetSize)
                        ResetSize();
                    Renderer = null;
                }

                MakeDirty();
            }
        }

        /// <summary>
        /// Exports with no player service, stage object or link id.
        /// </summary>
        public RectangleF ExportToFile(bwSlideBase slide, string fileName)
        {
            return Export(slide, null, fileName, null, null);
        }

        /// <summary>
        /// When the format painter copies from a picture with a different outline renderer, a
        /// history step is added and the renderer is cloned for this shape, or removed if the
        /// source has none.
        /// </summary>
        public override void SetPainterState(PainterState pstate)
        {
            base.SetPainterState(pstate);

            if (pstate.Shape is IPictureShape && Renderer != pstate.Renderer)
            {
                AddHistory(Properties.Resources.Picture);

                if (pstate.Renderer != null)
                {
                    Renderer = pstate.Renderer.Clone(this);
                }
                else
                {
                    Renderer = null;
                }
            }
        }

        /// <summary>
        /// Resets formatting but keeps the current size.
        /// </summary>
        public override void Reset()
        {
            Reset(false);
        }

        /// <summary>
        /// Adds zoom data to the stage object when the picture can zoom and the object is an image
        /// stage object. The zoom icon is shared per content folder, and when not scrubbing a copy
        /// of the image is saved through ImagePublisher for each output. Any exception returns the
        /// stage object as built so far.
        /// </summary>
        public override bwStageObject GetStageObject(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
        {
            bwStageObject stageObject = base.GetStageObject(service, slide);

            if (CanZoom)
            {
                try
                {
                    var objImage = stageObject as bwObjImage;
                    if (objImage != null)
                    {
                        bwImageData imageData = new bwImageData();

                        // Provisional address; it is replaced below with the file name the
                        // publisher writes.
                        string fileName = "Shape" + UniqueKey + ".swf";

                        imageData.Asset.Url = service.ContentFolderName + "/" + fileName;

                        objImage.ZoomType = Zaldaren.Bridgewater.Player.Objects.StageObjects.eImageZoomType.Zoom;
                        objImage.ZoomData = new Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData();
                        objImage.ZoomData.ImageData = imageData;

                        objImage.ZoomIconUrl = service.ContentFolderName + "/zoomIcon.png";
                        string path = Path.Combine(service.ContentFolder, "zoomIcon.png");

                        // The icon is written and registered only once per content folder; later
                        // pictures find the file and link to it.
                        if (!File.Exists(path))
                        {
                            Properties.Resources.PictureZoom.Save(path);
                            service.AddFile(path);
                        }

                        if (!service.Scrubbing)
                        {
                            lock (SyncRoot)
                            {
                                IAsset mediaAsset = Asset;

                                RectangleF cropBounds = RectangleF.Empty;
                                RectangleF location = ImagingHelper.NormalizeRectangle(Location);

                                IPlayerCache cache = service == null ? Project.PlayerCache : service.Cache;
                                RectangleF crop = CropRectangle;
                                Size newSize = System.Drawing.Size.Empty;
                                eImageDataType dataType = eImageDataType.Jpeg;
                                bool swf = service.Swf;
                                bool iOS = service.iOS;
                                bool html5 = service.Html5;
                                string mobileOut = service.Html5Folder;
                                string html5Out = service.Html5Folder;
                                Point maskOffset = Point.Empty;
                                string swfOut = null;
                                using (var imageContainer = GetFullImage())
                                {
                                    Image image = imageContainer?.Image;

                                    // The zoomed image must fit the player area less 8 in each
                                    // dimension, e.g. 720×540 gives 712×532; a larger image is
                                    // shrunk to fit and the result rounded.
                                    var scrubSize = service?.ContentProvider?.PlayerContent?.SizeWithFrame ?? Project.SizeWithFrame;
                                    scrubSize.Width -= 8;
                                    scrubSize.Height -= 8;

                                    cropBounds = ImageBounds;
                                    if ((cropBounds.Width > scrubSize.Width) || (cropBounds.Height > scrubSize.Height))
                                    {
                                        cropBounds = DrawingHelper.ShrinkImageToFit(new RectangleF(0, 0, scrubSize.Width, scrubSize.Height), cropBounds, image);
                                    }

                                    cropBounds = Rectangle.Round(cropBounds);

                                    RectangleF itemBounds = cropBounds;
                                    // Item bounds keep the sign of a flipped width or height.
                                    if (Width < 0)
                                        itemBounds.Width *= -1;

                                    if (Height < 0)
                                        itemBounds.Height *= -1;

                                    Image imageToSave = image;
                                    Image tmp = null;
                                    // Without a picture fill, the appearance is painted onto a
                                    // white 32-bit bitmap the size of the image and the image is
                                    // drawn over it. That composite is saved instead and disposed
                                    // in the finally block.
                                    if (Appearance.FillType != Enums.FillType.Picture)
                                    {
                                        tmp = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppRgb);
                                        using (Graphics tempGxf = Graphics.FromImage(tmp))
                                        {
                                            tempGxf.Clear(Color.White);
                                            var bounds = new Rectangle(0, 0, tmp.Width, tmp.Height);

                                            DrawingTheme layerImageContextDrawingTheme = OverrideDrawingTheme(slide.DrawingTheme);
                                            Appearance.Paint(new PaintLayerEventArgs(layerImageContextDrawingTheme), tempGxf, bounds, AppearanceDrawState.Line | AppearanceDrawState.Fill);

                                            var unit = GraphicsUnit.Pixel;
                                            Rectangle imageBounds = Rectangle.Round(imageToSave.GetBounds(ref unit));
                                            tempGxf.DrawImage(imageToSave, bounds, imageBounds, GraphicsUnit.Pixel);
                                        }
                                        imageToSave = tmp;
                                    }

                                    try
                                    {
                                        // The asset type defaults to JPEG: it is taken from the
                                        // asset when there is one, otherwise EMF is used for a
                                        // metafile image.
                                        Enums.AssetType assetType = Enums.AssetType.Jpeg;
                                        if (mediaAsset != null)
                                        {
                                            assetType = mediaAsset.AssetType;
                                        }
                                        else if (imageToSave is System.Drawing.Imaging.Metafile)
                                        {
                                            assetType = Enums.AssetType.Emf;
                                        }

                                        // Cache name: the asset's unique key, or the hash of the
                                        // picture fill when there is no asset.
                                        string assetName = mediaAsset != null ? mediaAsset.UniqueKey : Appearance.PictureFill.GetHashCode().ToString(CultureInfo.InvariantCulture);
                                        long originalSize = 0;
                                        if (mediaAsset != null)
                                        {
                                            originalSize = mediaAsset.Size;
                                        }

                                        swfOut = ImagePublisher.SaveImageToFolder(cache, assetType, originalSize, imageToSave, assetName, Appearance.PictureFill, stageObject.DrawingTheme, service.ContentFolder, cropBounds.Size.ToSize(), itemBounds, GetJpegQuality(service), ColorKey, Cropped, crop, out newSize, ref dataType, swf, iOS, html5, html5support: true, originalSize: cropBounds.Size, html5Out: ref html5Out, html5Out2: ref mobileOut, maskOffset: ref maskOffset, size: null, mediaAsset);
                                    }
                                    finally
                                    {
                                        tmp?.Dispose();
                                    }
                                }

                                // Every output written is registered with the service; addresses
                                // are relative to the content or HTML5 folder names.
                                if (swf)
                                {
                                    service.AddFile(swfOut);
                                }

                                imageData.Asset.Url = service.ContentFolderName + "/" + Path.GetFileName(swfOut);
                                imageData.Asset.Width = newSize.Width;
                                imageData.Asset.Height = newSize.Height;

                                if (iOS)
                                {
                                    imageData.Asset.MobileUrl = service.Html5FolderName + "/" + Path.GetFileName(mobileOut);
                                    imageData.Asset.MobileXOffset = maskOffset.X;
                                    imageData.Asset.MobileYOffset = maskOffset.Y;
                                    service.AddFile(mobileOut);

                                    // File size comes from the mobile output, or 0 when it can't
                                    // be read.
                                    imageData.Asset.FileSize = FileHelper.GetFileSizeSafe(mobileOut) ?? 0;
                                }

                                if (html5)
                                {
                                    imageData.Asset.Html5Url = service.Html5FolderName + "/" + Path.GetFileName(html5Out);
                                    imageData.Asset.MobileXOffset = maskOffset.X;
                                    imageData.Asset.MobileYOffset = maskOffset.Y;
                                    imageData.Asset.FileSize = FileHelper.GetFileSizeSafe(html5Out) ?? 0;

                                    // HTML5 zoom data: the saved file, a position from the crop
                                    // bounds, the published size and a run-length mask read from
                                    // the file.
                                    Zaldaren.Bridgewater.Player.Objects.Data.bwHtml5Data html5Data = new Zaldaren.Bridgewater.Player.Objects.Data.bwHtml5Data(Path.GetFileName(html5Out), (int)cropBounds.Left, (int)cropBounds.Top, imageData.Asset.Width, imageData.Asset.Height, 0)
                                    {
                                        Mask = ImagePublisher.GetRLEMask(html5Out)
                                    };

                                    objImage.ZoomData.Html5Data = html5Data;

                                    service.AddFile(html5Out);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    return stageObject;
                }
            }

            return stageObject;
        }

        /// <summary>
        /// Pictures never get a transparent fill or an opaque mask when published.
        /// </summary>
        public override bool ShouldApplyTransparentFill(VectorDataArgs e)
        {
            return false;
        }

        protected internal override bool ShouldGetOpaqueMask(bwStageObject stageObj)
        {
            return false;
        }

        /// <summary>
        /// Every completed move makes the new location the target for later image replacement.
        /// </summary>
        protected override void OnMoved(EventArgs e)
        {
            base.OnMoved(e);
            preferredlocation = Location;
        }

        /// <summary>
        /// Losing focus ends crop mode.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Cropping = false;
        }

        /// <summary>
        /// Skipped while a shape is pasted into this slide or its root slide. In crop mode a resize
        /// is a crop, so the crop rectangle is recomputed from the new location. Otherwise the
        /// scale factors become shape size over the shown region, the crop when cropped and the
        /// whole image otherwise; e.g. 400 wide over a 200-pixel crop gives 2.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Slide != null && !(Slide.ShapePasting || Slide.RootSlide.ShapePasting))
            {
                //update the shapes cropping rectangle if the use sizes this shape using the crop tool
                if (Cropping)
                {
                    SetCropRectangleFromLocation(Location);
                }
                else
                {
                    lock (SyncRoot)
                    {
                        SizeF currentSize = Size;
                        float cropScaleX, cropScaleY;
                        if (Cropped)
                        {
                            var cropRect = CropRectangle;
                            cropScaleX = currentSize.Width / cropRect.Width;
                            cropScaleY = currentSize.Height / cropRect.Height;
                        }
                        else
                        {
                            var imageSize = ImageBounds;
                            cropScaleX = currentSize.Width / imageSize.Width;
                            cropScaleY = currentSize.Height / imageSize.Height;
                        }
                        this.RegisterUndo(currentValue =>
                        {
                            Model.Crop.ScaleFactorX = currentValue.Item1;
                            Model.Crop.ScaleFactorY = currentValue.Item2;
                        }, () => (Model.Crop.ScaleFactorX.Value, Model.Crop.ScaleFactorY.Value), (cropScaleX, cropScaleY), "OnSizeChanged");
                    }
                }
                ((PictureLayer)Layer).ClearBlendImage();
            }
        }

        /// <summary>
        /// Moves the appearance subscription to the new slide when the owner changes, skipping null
        /// slides, so appearance changes on that slide rebuild the blend image.
        /// </summary>
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);

            ISlideBase slide = Slide;
            if (slide != _slide)
            {
                if (_slide != null)
                {
                    _slide.Appearance.AppearanceChanged -= Appearance_AppearanceChanged;
                }

                _slide = slide;

                if (_slide != null)
                {
                    _slide.Appearance.AppearanceChanged += Appearance_AppearanceChanged;
                }
            }
        }

        /// <summary>
        /// Clears the base shape's cache; the override below, which also removes the UniqueKey
        /// entry, is not run here.
        /// </summary>
        protected override void OnAssetChanged(EventArgs e)
        {
            base.OnAssetChanged(e);
            base.ClearCache();
        }

        /// <summary>
        /// Discards measured bounds after a restore, so ImageBounds measures the restored image
        /// again.
        /// </summary>
        protected override void OnRestored(ShapeRestoredEventArgs e)
        {
            base.OnRestored(e);

            imageBoundsCache.Clear();
        }

        /// <summary>
        /// Besides the base caches, removes the entry stored under the shape's UniqueKey.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

            lock (SyncRoot)
            {
                Cache?.Remove(UniqueKey);
            }
        }

        /// <summary>
        /// An outline renderer counts as an effect.
        /// </summary>
        protected override bool HasEffects(IShapeStateInfo shapeState)
        {
            return base.HasEffects(shapeState) || DrawAsShape;
        }

        /// <summary>
        /// A picture with measurable image bounds is exported even when the base shape would skip
        /// it.
        /// </summary>
        protected override bool ShouldExport(Zaldaren.Player.IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
        {
            return base.ShouldExport(service, stageObject, shapeState) || !ImageBounds.IsEmpty;
        }

        /// <summary>
        /// Picture shapes report their metafile sources as not vectored.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        /// <summary>
        /// Builds the metafiles a raster export is made from. The main file is the vector export,
        /// and a soft-edge file is added only for soft edges. Without soft edges the picture source
        /// is exported hidden. A no-shadow file follows. Sources are [main, half, quarter] or
        /// [main, eighth, half, quarter], with the picture source at index 1 or 2.
        /// </summary>
        protected override MetaInfo GetMetaInfo(MetaInfoArgs e)
        {
            var playerService = e.Service;
            var shapeState = e.ShapeState;
            var adornment = e.Adornment;
            var linkId = e.LinkId;

            var exportState = (playerService != null && !playerService.Previewing) ? PaintState.Export : PaintState.None;

            // This is our main meta, used everywhere by default
            EnhMetafile mainFile = ExportEnhMetafile(shapeState, adornment, null, linkId, PaintState.ExportVector | exportState, e.DrawingTheme);
            Metafile mainTemp = mainFile.Metafile;
            RectangleF bounds = mainTemp.GetBounds();

            // An empty main metafile takes the shape's size as its bounds.
            if (FloatingPointHelper.Equal(bounds.Width, 0, 1e-05) || FloatingPointHelper.Equal(bounds.Height, 0, 1e-05))
            {
                bounds.Size = Size;
            }

            bool draw3X = DrawAsShape;
            EnhMetafile eighthFile = null;
            Metafile eighthTemp = null;

            var paintState = PaintState.ExportPictureSource | exportState;

            if (Appearance.SoftEdgeType == Enums.SoftEdgeType.SoftEdges)
            {
                // This is the picture with the border in the given size
                eighthFile = ExportEnhMetafile(shapeState, adornment, null, linkId, PaintState.ExportVectorNoMask | exportState, e.DrawingTheme);
                eighthTemp = eighthFile.Metafile;

                RectangleF eighthBounds = eighthTemp.GetBounds();
                bounds = RectangleF.Union(bounds, eighthBounds);
            }
            else
            {
                paintState |= PaintState.Hidden;
            }

            // The third file is the one without line
            EnhMetafile halfFile = ExportEnhMetafile(shapeState, adornment, null, linkId, paintState, e.DrawingTheme);
            Metafile halfTemp = halfFile.Metafile;
            RectangleF halfBounds = halfTemp.GetBounds();

            // This file is drawn as the source too
            EnhMetafile quarterFile = ExportEnhMetafile(shapeState, adornment, null, linkId, PaintState.NoShadow | PaintState.ExportPictureSource | exportState, e.DrawingTheme);
            Metafile quarterTemp = quarterFile.Metafile;
            RectangleF quarterBounds = quarterTemp.GetBounds();

            bounds = RectangleF.Union(bounds, quarterBounds);

            RectangleF loc = Location;

            // Starts at 2 and drops to 1 without the soft-edge file, which makes it the index of
            // the picture source in either layout.
            int emfsToUse = 2;

            EnhMetafile[] files;
            MetaSource[] sources;

            // The main file is always quality
            if (eighthFile == null)
            {
                files = new EnhMetafile[] { mainFile, halfFile, quarterFile };
                sources = MetaSource.FromMetafiles(new Metafile[] { mainTemp, halfTemp, quarterTemp }, loc);
                emfsToUse--;
            }
            else
            {
                files = new EnhMetafile[] { mainFile, eighthFile, halfFile, quarterFile };
                sources = MetaSource.FromMetafiles(new Metafile[] { mainTemp, eighthTemp, halfTemp, quarterTemp }, loc);
                sources[1].Vectored = EmfVectored(GetDefaultState());
            }

            sources[0].Vectored = false;

            // The index of the picture source EMF will be 1 or 2
            int pictureSource = emfsToUse;

            if (draw3X)
            {
                // If we are going to draw it as a shape, draw it with high quality
                sources[pictureSource].Alpha = true;
                sources[pictureSource].Lossy = false;
            }
            else
            {
                // When a state adornment is exported, the opacity of that adornment's picture is
                // used.
                float opacity = Opacity;
                if (IsStateShape && adornment != ShapeStateAdornment.None)
                {
                    if (((IShapeState)Slide).Shape.GetShapeFromAdornment(adornment) is IPictureShape statePicture)
                    {
                        opacity = statePicture.Opacity;
                    }
                }

                // Alpha is kept whenever transparency can show: opacity other than 100, a colour
                // key, or a soft-edge setting other than SoftEdges. Otherwise alpha follows the
                // compression settings, and stays on when there are none.
                if (FloatingPointHelper.NotEqual(opacity, 100, 1e-05) || !ColorKey.IsEmpty || Appearance.SoftEdgeType != Enums.SoftEdgeType.SoftEdges)
                {
                    sources[pictureSource].Alpha = true;
                }
                else
                {
                    sources[pictureSource].Alpha = CompressionSettings == null || CompressionSettings.HasAlpha;
                }

                // Lossy only when compression settings exist and say so.
                sources[pictureSource].Lossy = CompressionSettings != null && CompressionSettings.IsLossy;

                // The picture source
                using (var container = GetFullImage())
                {
                    Image image = container?.Image;

                    // We need to do something special for animated gifs in SWFs
                    if (image != null && image.RawFormat.Equals(ImageFormat.Gif) && image.GetImageInfo().IsAnimated)
                    {
                        string temp = "Papyrus.jpeg";
                        var outFile = Path.Combine(Project.TempDirectory, temp);
                        Size size = image.Size;
                        eImageDataType sourceDataType = eImageDataType.Jpeg;
                        bool swf = playerService.Swf;
                        bool iOS = false;
                        bool html5 = false;
                        string mobileOut = e.Service.Html5Folder;
                        string html5Out = e.Service.Html5Folder;
                        Point maskOffset = Point.Empty;

                        // An animated GIF is saved through ImagePublisher into the temp folder.
                        // When the publisher reports JPEG data, the picture source uses that file
                        // as an embedded SWF image, scaled from the output size to the absolute
                        // shape size, e.g. 300 / 600 = 0.5.
                        IAsset mediaAsset = Asset;
                        if (mediaAsset != null)
                        {
                            IPlayerCache cache = e.Service == null ? Project.PlayerCache : e.Service.Cache;
                            RectangleF crop = CropRectangle;

                            Size maxSize = GetMaxImageSize(image, Size);
                            Size visibleSize = new Size((int)Math.Round(Math.Min(image.Width, VisibleWidth)), (int)Math.Round(Math.Min(image.Height, VisibleHeight)));

                            outFile = ImagePublisher.SaveImageToFolder(cache, mediaAsset.AssetType, mediaAsset.Size, image, mediaAsset.UniqueKey, Appearance.PictureFill, e.DrawingTheme, Project.TempDirectory, maxSize, Location, GetJpegQuality(e.Service), ColorKey, Cropped, crop, out size, ref sourceDataType, swf, iOS, html5, html5support: false, originalSize: Size, html5Out: ref mobileOut, html5Out2: ref html5Out, maskOffset: ref maskOffset, size: visibleSize, mediaAsset);
                            if (sourceDataType == eImageDataType.Jpeg)
                            {
                                sources[pictureSource].Swf = true;
                                sources[pictureSource].SwfFilename = outFile;
                                sources[pictureSource].SwfScaleX = Math.Abs(Width) / size.Width;
                                sources[pictureSource].SwfScaleY = Math.Abs(Height) / size.Height;
                            }
                        }
                    }
                }
            }

            // The last source (pictureSource + 1) is the border
            sources[pictureSource + 1].Vectored = EmfVectored(GetDefaultState());

            // The picture source takes the absolute shape size and is marked as the picture. It
            // stays vectored only for an uncropped metafile image.
            var size2 = Size.ToSize();
            size2.Width = Math.Abs(size2.Width);
            size2.Height = Math.Abs(size2.Height);
            sources[pictureSource].SwfSize = size2;
            sources[pictureSource].Picture = true;

            using (var image = GetImage())
            {
                sources[pictureSource].Vectored = !Cropped && image?.Image is Metafile;
            }

            // A cropped picture takes its SWF size from the hidden picture-source file's bounds.
            // For a shape with positive width and height, that file's position becomes the picture
            // offset.
            if (Cropped)
            {
                sources[pictureSource].SwfSize = halfBounds.Size.ToSize();

                if (Width > 0 && Height > 0)
                {
                    sources[pictureSource].PictureOffset = Point.Round(halfBounds.Location);
                }
            }

            if (Width > 0 && Height > 0)
            {
                sources[pictureSource].PictureOffset = Point.Round(halfBounds.Location);
            }

            // The bounds always include the shape's full size from the origin.
            RectangleF allBounds = RectangleF.Union(bounds, new RectangleF(0, 0, size2.Width, size2.Height));

            return new MetaInfo(sources, files, allBounds);
        }

        /// <summary>
        /// With states, each non-adornment state is exported by its own picture, or by this one.
        /// Normal is written as "_default". The default state writes to the given file and returns
        /// its bounds, while other states write to a file prefixed with their name. Each state's
        /// adornments follow. Without states the picture exports once.
        /// </summary>
        protected internal override RectangleF Export(bwSlideBase slide, Zaldaren.Player.IPlayerService service, string fileName, bwStageObject stageObj, object context)
        {
            RectangleF result = RectangleF.Empty;
            var states = States.AsReadOnly();
            if (states.Count > 0)
            {
                List<ShapeStateAdornment> adornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
                foreach (IShapeStateInfo state in states)
                {
                    if (!state.IsAdornment)
                    {
                        string stateName = state.Name;
                        if (stateName == "Normal")
                        {
                            stateName = "_default";
                        }

                        IPictureShape picture = state.ShapeOnState as IPictureShape ?? this;
                        RectangleF bounds = picture.Export(slide, service, state, state.IsDefault ? fileName : ChangeFilename(service, stateName, fileName), stageObj, stateName);
                        if (state.IsDefault)
                        {
                            result = bounds;
                        }

                        ExportObjectStates(slide, service, stageObj, state, adornments, stateName, fileName);
                    }
                }
            }
            else
            {
                result = Export(slide, service, (IShapeStateInfo)this, fileName, stageObj, (string)null);
            }

            return result;
        }

        /// <summary>
        /// Without compression settings the base export runs; with them, the metafiles go into one
        /// movie of the rounded size at this picture's JPEG quality.
        /// </summary>
        protected override void ExportToSwf(Zaldaren.Player.IPlayerService playerService, IList<MetaSource> metaFiles, string swfFileName, float w, float h)
        {
            if (CompressionSettings == null)
            {
                base.ExportToSwf(playerService, metaFiles, swfFileName, w, h);
                return;
            }

            using (var emf2Swf = new Emf2Swf(swfFileName, (int)Math.Round(w), (int)Math.Round(h)))
            {
                emf2Swf.Add(metaFiles, string.Empty, GetJpegQuality(playerService), (IList<ExternalSwf>)null);
            }
        }

        /// <summary>
        /// Zoomable or raster pictures become image stage objects, which can carry zoom data; a
        /// vectored picture without zoom becomes a vector shape.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
        {
            if (CanZoom || !IsVectored)
            {
                return CreateStageObjectInstanceCore(service, slide);
            }

            return new bwVectorShape(OverrideDrawingTheme(slide.DrawingTheme));
        }

        /// <summary>
        /// Places the zoom button near the bottom-left corner, ZoomIconMargin plus half an icon in
        /// from the left and bottom. For example, a 24×24 icon on a 200-high shape gives (23, 177).
        /// The point is then rotated with the shape about its centre.
        /// </summary>
        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, Zaldaren.Player.IPlayerService service, bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);

            RectangleF location = LocationInScrollableParent;
            var objImage = stageobj as bwObjImage;
            if (objImage != null)
            {
                RectangleF normalized = ImagingHelper.NormalizeRectangle(location);
                PointF buttonPosition = new PointF(ZoomIconMargin + Properties.Resources.PictureZoom.Width / 2, normalized.Height - ZoomIconMargin - Properties.Resources.PictureZoom.Height / 2);

                if (FloatingPointHelper.NotEqual(Rotation, 0, 1e-05))
                {
                    buttonPosition = ImagingHelper.RotatePoint(buttonPosition, ImagingHelper.CenterPt(new RectangleF(0, 0, normalized.Width, normalized.Height)), -Rotation);
                }

                objImage.ButtonXPos = (int)buttonPosition.X;
                objImage.ButtonYPos = (int)buttonPosition.Y;
            }
        }

        /// <summary>
        /// Converts a shape location in crop mode into a crop in image pixels, relative to the
        /// SaveCrop baseline. Offsets from lastlocation are divided by the scale factors and added
        /// to lastcroprect. With baseline left 100, crop left 0 and scale 2, a new left of 140
        /// gives 20 and a width of 300 gives 150. Returns empty when the image can't be loaded.
        /// </summary>
        internal RectangleF GetCropRectangleFromLocation(RectangleF newLocation)
        {
            lock (SyncRoot)
            {
                using (IImageContainer container = GetFullImage())
                {
                    if (container == null)
                    {
                        return RectangleF.Empty;
                    }

                    var layer = Layer as PictureLayer;
                    // The layer's pending crop-drag offset is taken off the location first.
                    var location = new RectangleF(newLocation.Location.Subtract(layer.LastCropOffset), newLocation.Size);

                    float left = (location.Left - lastlocation.Left) / (float)Model.Crop.ScaleFactorX + lastcroprect.Left;
                    float top = (location.Top - lastlocation.Top) / (float)Model.Crop.ScaleFactorY + lastcroprect.Top;
                    float width = location.Width / (float)Model.Crop.ScaleFactorX;
                    float height = location.Height / (float)Model.Crop.ScaleFactorY;

                    return new RectangleF(left, top, width, height);
                }
            }
        }

        /// <summary>
        /// Keyed by the asset guid plus "_bp", so pictures sharing an asset share one primitive. A
        /// miss builds the primitive and adds it to the cache with the default sliding time.
        /// </summary>
        public CachedBitmapPrimitive GetBitmapPrimitive()
        {
            lock (SyncRoot)
            {
                if (Cache == null || Asset == null)
                {
                    return null;
                }

                string key = CommonUtils.GetUniqueKey(Asset.Guid) + "_bp";
                var primitive = ((IResourceCache)Cache)[key] as BitmapPrimitive;
                if (primitive != null)
                {
                    return new CachedBitmapPrimitive(primitive, true);
                }

                primitive = MakeBitmapPrimitive();
                if (primitive != null)
                {
                    return new CachedBitmapPrimitive(primitive, ((IResourceCache)Cache).Add(key, primitive, ResourceCache.DefaultSlidingTime));
                }

                return null;
            }
        }

        /// <summary>
        /// Bitmaps convert directly. Metafiles are rasterized with the larger side capped at 2048,
        /// so 3000×1000 renders at 2048 and 800×600 at 800. Any other image, or none, gives null.
        /// </summary>
        private BitmapPrimitive MakeBitmapPrimitive()
        {
            using (IImageContainer container = GetFullImage())
            {
                Image image = container?.Image;
                if (image == null)
                {
                    return null;
                }

                if (image is Bitmap bitmap)
                {
                    return BitmapPrimitive.FromBitmap(bitmap);
                }

                if (image is Metafile metafile)
                {
                    int size = Math.Min(2048, Math.Max(metafile.Width, metafile.Height));
                    using (Bitmap resized = metafile.Resize(size, InterpolationMode.HighQualityBicubic))
                    {
                        return BitmapPrimitive.FromBitmap(resized);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the picture's layout, crop, colour key, JPEG quality, format, theme and alt
        /// text for ImagePublisher. GetMaxImageSize is passed as a delegate so the publisher can
        /// ask for a limit per image.
        /// </summary>
        internal static ImagePublisher.Parameters GetImagePublisherParameters(IPictureShape picture, Zaldaren.Player.IPlayerService playerService, IPictureFormat pictureFormat, DrawingTheme drawingTheme)
        {
            IShape shape = picture;
            var parameters = new ImagePublisher.Parameters();

            Size slideSize = shape.Slide.Size;
            parameters.SlideHeight = slideSize.Height;
            parameters.VisibleWidth = shape.VisibleWidth;
            parameters.VisibleHeight = shape.VisibleHeight;
            parameters.OptimizeAsset = picture.OptimizeAsset;
            parameters.Cropped = picture.Cropped;
            parameters.CropRectangle = picture.CropRectangle;
            parameters.Location = shape.Location;
            parameters.ColorKey = shape.ColorKey;
            parameters.JpegQuality = picture.GetJpegQuality(playerService);
            parameters.PictureFormat = pictureFormat;
            parameters.DrawingTheme = drawingTheme;
            parameters.AltText = shape.GetAltText(playerService, out bool _);
            parameters.MaxImageSize = picture.GetMaxImageSize;

            return parameters;
        }

        /// <summary>
        /// Publishes the asset for the target size and adds it to the vector shape, reporting the
        /// published pixel size; returns null when nothing was published.
        /// </summary>
        public bwImageData GetImageData(VectorDataArgs e, ref Size imageSize, SizeF targetSize)
        {
            lock (SyncRoot)
            {
                ImagePublisher.Parameters parameters = GetImagePublisherParameters(this, e.Service, e.Appearance.PictureFill, e.StageObject.DrawingTheme);
                var metadata = ImagePublisher.PublishImageData(e.Service, parameters, Asset, targetSize);
                if (metadata == null)
                {
                    return null;
                }

                return ImagePublisher.AddImageToVectorShape(e.StageObject as bwVectorShape, e.Service, metadata, out imageSize);
            }
        }

        /// <summary>
        /// True for bitmap images; subclasses can override.
        /// </summary>
        public virtual bool Publish3X(System.Drawing.Image image)
        {
            return image is Bitmap;
        }

        /// <summary>
        /// Fits a replacement image into the preferred location. If its best size exceeds that
        /// rectangle either way, the best size is used. Otherwise a landscape image keeps the
        /// rectangle's width and a portrait or square one its height, the other side following the
        /// image's ratio; e.g. a 200×100 image in 400×300 gives 400×200. The layer then shrinks
        /// this into the preferred rectangle.
        /// </summary>
        protected internal virtual void UpdateImageLocation(System.Drawing.Image newImage, System.Drawing.Image oldImage)
        {
            RectangleF preferred = ImagingHelper.NormalizeRectangle(GetPreferredLocation());
            RectangleF target = preferred;
            SizeF bestSize = CalculateBestSize(newImage);

            if (bestSize.Width > preferred.Width || bestSize.Height > preferred.Height)
            {
                target = new RectangleF(0, 0, bestSize.Width, bestSize.Height);
            }
            else if (bestSize.Width > bestSize.Height)
            {
                float ratio = bestSize.Height / bestSize.Width;
                target = new RectangleF(0, 0, target.Width, target.Width * ratio);
            }
            else
            {
                float ratio = bestSize.Width / bestSize.Height;
                target = new RectangleF(0, 0, target.Height * ratio, target.Height);
            }

            RectangleF newLocation = ((PictureLayer)Layer).GetShrinkToFit(preferred, target);
            // A flipped shape stays flipped: the rectangle is anchored at its far edge with a
            // negative size.
            if (Width < 0)
            {
                newLocation.X = newLocation.Right;
                newLocation.Width *= -1;
            }

            if (Height < 0)
            {
                newLocation.Y = newLocation.Bottom;
                newLocation.Height *= -1;
            }

            Layer.Location = newLocation;
            preferredlocation = preferred;

            var unit = GraphicsUnit.Pixel;
            RectangleF imageBounds = newImage.GetBounds(ref unit);
            // Scale factors relate the fitted size to the image's pixel size, e.g. 400 over 800
            // pixels gives 0.5.
            Model.Crop.ScaleFactorX = bestSize.Width / imageBounds.Width;
            Model.Crop.ScaleFactorY = bestSize.Height / imageBounds.Height;
        }

        /// <summary>
        /// Adds the picture as an image in vector output, only when the fill is being drawn. The
        /// published image is scaled to the rounded, normalized bounds, e.g. 300 wide over 600
        /// pixels gives 0.5, and drawn at the shape's opacity or the adornment picture's opacity.
        /// </summary>
        public void AddVectorData(VectorDataArgs e)
        {
            if ((e.DrawState & AppearanceDrawState.Fill) > 0)
            {
                Size imageSize = System.Drawing.Size.Empty;
                RectangleF bounds = ImagingHelper.NormalizeRectangle(Rectangle.Round(e.Bounds));
                bwImageData imageData = GetImageData(e, ref imageSize, bounds.Size);
                float scaleX = bounds.Width / imageSize.Width;
                float scaleY = bounds.Height / imageSize.Height;

                if (imageData != null)
                {
                    float opacity = Opacity;
                    if (IsStateShape && e.Adornment != ShapeStateAdornment.None)
                    {
                        if (((IShapeState)Slide).Shape.GetShapeFromAdornment(e.Adornment) is IPictureShape statePicture)
                        {
                            opacity = statePicture.Opacity;
                        }
                    }

                    e.VectorData.AddImage(imageData.Id, bounds.Left, bounds.Top, scaleX, scaleY, (int)opacity, false);
                }
            }
        }

        /// <summary>
        /// Runs after a new image is placed: resets crop and crop mode when asked, then clears the
        /// caches.
        /// </summary>
        protected virtual void OnPictureChanged(bool resetCrop)
        {
            if (resetCrop)
            {
                ResetCrop();
            }

            ClearCache();
        }

        /// <summary>
        /// Best size for an image on this picture's slide.
        /// </summary>
        protected SizeF CalculateBestSize(System.Drawing.Image image)
        {
            return CalculateBestSize(image, Slide);
        }

        /// <summary>
        /// Size a first image gets; subclasses can change it, and by default it is the best size.
        /// </summary>
        protected virtual SizeF GetPreferredSize(System.Drawing.Image image)
        {
            return CalculateBestSize(image);
        }

        /// <summary>
        /// Lazily takes the current location the first time it is needed after being cleared.
        /// </summary>
        protected RectangleF GetPreferredLocation()
        {
            if (preferredlocation == RectangleF.Empty)
            {
                preferredlocation = Location;
            }

            return preferredlocation;
        }

        protected virtual void OnZoomChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Renders the shape into an enhanced metafile for one state, adornment and paint state,
        /// shifted by the shape's origin offset.
        /// </summary>
        protected EnhMetafile ExportEnhMetafile(IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, PaintState state, DrawingTheme drawingTheme)
        {
            var args = new MetafileEventArgs(Slide, string.Empty, drawingTheme);
            args.Tag = new MetafileState(shapeState, adornment);
            args.State = state;
            ApplyOriginOffset(args);
            return GetEnhMetafile(args);
        }

        /// <summary>
        /// Quality from the publish settings; subclasses can override it per picture.
        /// </summary>
        public virtual int GetJpegQuality(Zaldaren.Player.IPlayerService playerService)
        {
            return playerService.PublishSettings.JpegQuality;
        }

        /// <summary>
        /// Exports one state and adornment. For a vector stage object the picture is written as
        /// vector data, added under the link id or the shape's unique key; other stage objects go
        /// through the cached metafile path.
        /// </summary>
        public RectangleF ExportMetafile(bwSlideBase slide, Zaldaren.Player.IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, string fileName, bwStageObject stageObj)
        {
            if (stageObj is bwVectorShape)
            {
                var vectorData = new VectorDataArgs(service, shapeState, adornment, text, linkId, null, stageObj, slide.Slide, PaintState.Global);

                RectangleF bounds = Rectangle.Round(Location);
                // Bounds start at the origin; a flipped size shifts them back, e.g. width -200
                // moves X to 200.
                bounds.Offset(-bounds.Left, -bounds.Top);

                if (bounds.Width < 0)
                    bounds.Offset(-bounds.Width, 0);

                if (bounds.Height < 0)
                    bounds.Offset(0, -bounds.Height);

                var oldBounds = bounds;

                vectorData.MetafileState = new MetafileState(shapeState, adornment);

                var mEventArgs = new MetafileEventArgs(Slide, string.Empty, stageObj.DrawingTheme);
                mEventArgs.Tag = vectorData.MetafileState;

                mEventArgs.State = (service != null && !service.Previewing) ? PaintState.Export : PaintState.None;

                IShape shape = this;
                // A state adornment is offset by its own adornment shape when one exists;
                // otherwise this shape's offset is used.
                if (shapeState != null && IsStateShape)
                {
                    if (adornment != ShapeStateAdornment.None)
                    {
                        shape = shapeState.ShapeOnSlide.GetShapeFromAdornment(adornment);
                    }

                    if (shape != null)
                    {
                        shape.ApplyOriginOffset(mEventArgs);
                    }
                    else
                    {
                        ApplyOriginOffset(mEventArgs);
                    }
                }
                else
                {
                    ApplyOriginOffset(mEventArgs);
                }

                bounds.X += mEventArgs.OffsetX;
                bounds.Y += mEventArgs.OffsetY;

                vectorData.Bounds = bounds;

                vectorData.VectorData = CreateVectorDataInstance(vectorData);

                if (shape != null)
                {
                    GetVectorData(slide, vectorData);
                }
                else
                {
                    vectorData.VectorData.ClearLineStyle();
                }

                stageObj.AddVectorData(string.IsNullOrEmpty(linkId) ? UniqueKey : linkId, vectorData.VectorData);
                vectorData.VectorData.ClearLineStyle();
                vectorData.VectorData.EndFill();

                // The 3D format is applied only to pictures without an outline renderer;
                // reflection always.
                if (vectorData.Appearance != null)
                {
                    if (!DrawAsShape)
                    {
                        vectorData.Appearance.Set3DFormat(vectorData.VectorData, oldBounds);
                    }

                    vectorData.Appearance.SetReflection(vectorData.VectorData);
                }

                // A state with no shape of its own and no adornment leaves empty vector data.
                if (((shapeState != null) && (shapeState.ShapeOnState == null)) && (adornment == ShapeStateAdornment.None))
                {
                    vectorData.VectorData.ClearAll();
                }

                return vectorData.Bounds;
            }

            // Raster path: compression settings are taken from the current image, and the cache
            // key joins the version key and the adornment.
            EnsureCompressionSettings(service);

            var metaArgs = new MetaInfoArgs(service, shapeState, adornment, text, string.IsNullOrEmpty(linkId) ? UniqueKey : linkId, null, fileName, stageObj, VersionKey + adornment.ToString(), stageObj.DrawingTheme);
            return ExportEmf(metaArgs);
        }

        private bool MetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
        {
            byte[] dataArray = null;
            if (data != IntPtr.Zero)
            {
                dataArray = new byte[dataSize];
                Marshal.Copy(data, dataArray, 0, dataSize);
            }

            _metafile.PlayRecord(recordType, flags, dataSize, dataArray);
            return true;
        }

        /// <summary>
        /// Clears Cropped and crop mode together as one registered change.
        /// </summary>
        private void ResetCrop()
        {
            lock (SyncRoot)
            {
                this.RegisterUndo(oldValues =>
                {
                    Cropped = oldValues.Item1;
                    Cropping = oldValues.Item2;
                }, () => (Cropped, Cropping), (false, false), "ResetCrop");
            }
        }

        /// <summary>
        /// Returns the picture to its best size, unrotated and uncropped. A cropped picture also
        /// moves left and up by the crop offset in shape units, so the part shown before keeps its
        /// place; e.g. a crop 50 pixels in at ScaleX 2 moves it 100 left. A result larger than the
        /// slide is centred.
        /// </summary>
        private void ResetSize()
        {
            lock (SyncRoot)
            {
                OnMoving(MoveReason.ResetLocation);
                Rotation = 0;
                RectangleF newLocation = ImagingHelper.NormalizeRectangle(Location);

                SizeF size = newLocation.Size;
                using (IImageContainer imageContainer = GetFullImage())
                {
                    Image image = imageContainer?.Image;
                    if (image != null)
                    {
                        size = CalculateBestSize(image);
                    }
                }

                Size slideSize = Slide.Size;

                if (Cropped)
                {
                    Cropped = false;
                    newLocation = new RectangleF(newLocation.Left - (CropRectangle.Left * ScaleX), newLocation.Top - (CropRectangle.Top * ScaleY), size.Width, size.Height);
                }
                else
                {
                    newLocation = new RectangleF(newLocation.Left, newLocation.Top, size.Width, size.Height);
                }

                Location = newLocation;

                ResetCrop();
                if (size.Width > slideSize.Width || size.Height > slideSize.Height)
                {
                    Center();
                }

                OnMoved(MoveReason.ResetLocation);
            }
        }

        /// <summary>
        /// Theme colour changes invalidate the cached blend image.
        /// </summary>
        private void Themes_ThemeColorsChanged(object sender, ThemeColorsEventArgs e)
        {
            ((PictureLayer)Layer).ClearBlendImage();
        }

        /// <summary>
        /// Appearance changes on the slide invalidate the cached blend image.
        /// </summary>
        private void Appearance_AppearanceChanged(object sender, EventArgs e)
        {
            ((PictureLayer)Layer).ClearBlendImage();
        }

        /// <summary>
        /// Sets the crop from a shape location and carries the change over to state pictures. An
        /// empty result, from an image that can't be loaded, changes nothing.
        /// </summary>
        private void SetCropRectangleFromLocation(RectangleF newCrop)
        {
            RectangleF crop = GetCropRectangleFromLocation(newCrop);
            if (crop != RectangleF.Empty)
            {
                //see if the shape with states is updated
                RectangleF origCrop = CropRectangle;

                //update the states if we have any states and update the crop so dragging doesn't
                //update the states accidentally
                CropRectangle = crop;

                // Each state picture's crop moves its edges by the same amounts scaled by its size
                // relative to the old crop. For example, an old crop of 200 wide moved 20 at the
                // left turns a 400-wide state crop 40 narrower from the left.
                if (HasStates)
                {
                    foreach (IShapeState state in States.AsReadOnly())
                    {
                        var pic = state.DefaultShape as IPictureShape;
                        if (pic != null)
                        {
                            RectangleF imageinfo = pic.CropRectangle;
                            float imageCropscaleX = imageinfo.Width / origCrop.Width;
                            float imageCropscaleY = imageinfo.Height / origCrop.Height;

                            float cropLeft = imageinfo.Left + ((crop.Left - origCrop.Left) * imageCropscaleX);
                            float cropTop = imageinfo.Top + ((crop.Top - origCrop.Top) * imageCropscaleY);
                            float cropRight = imageinfo.Right + ((crop.Right - origCrop.Right) * imageCropscaleX);
                            float cropBottom = imageinfo.Bottom + ((crop.Bottom - origCrop.Bottom) * imageCropscaleY);

                            imageinfo = RectangleF.FromLTRB(cropLeft, cropTop, cropRight, cropBottom);
                            pic.CropRectangle = imageinfo;

                            //don't do this if we're editing the same
                            if (this.EditingContextShape() != pic)
                            {
                                //translate the location based on the original location 
                                imageCropscaleX = Width / lastlocation.Width;
                                imageCropscaleY = crop.Height / origCrop.Height;

                                // A state picture other than the one being edited is moved by half
                                // the fraction of its saved width that this picture moved from its
                                // baseline; a zero coordinate is left as is. Its size scales with
                                // the crop, e.g. 180 over 200 multiplies its width by 0.9.
                                var pos = pic.Location;

                                if (FloatingPointHelper.NotEqual(pos.X, 0, 1e-05))
                                    pos.X = pic.LastLocation.X - (((pic.LastLocation.Width * ((lastlocation.Left - Left) / lastlocation.Width)) / 2));

                                if (FloatingPointHelper.NotEqual(pos.Y, 0, 1e-05))
                                    pos.Y = pic.LastLocation.Y - (((pic.LastLocation.Height * ((lastlocation.Top - Top) / lastlocation.Height)) / 2));

                                pos.Width *= (crop.Width / origCrop.Width);
                                pos.Height *= (crop.Height / origCrop.Height);

                                pic.Location = pos;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Largest side, in pixels, that a display image needs. The slide size is widened to the
        /// shape size; when cropped the full image bounds are used instead. A scale other than 1
        /// multiplies both sizes. The slide-based size applies before an image is set, when cropped
        /// or with a colour key, otherwise the shape size; e.g. slide 960×540 and shape 400×300
        /// give 400. The result is at least 1.
        /// </summary>
        private int GetMaxSize(float scale = 1)
        {
            // Pick the largest of the sizes, either the Slide Size or the Current Size
            SizeF currentSize = Slide.Size;
            SizeF actualSize = Size;
            currentSize.Width = Math.Max(actualSize.Width, currentSize.Width);
            currentSize.Height = Math.Max(actualSize.Height, currentSize.Height);

            // If we are cropping, just leave this as it is, the image will be that size
            if (Cropped)
            {
                currentSize = ImageBounds.Size;
            }

            // This value is determined upon scale
            if (FloatingPointHelper.NotEqual(scale, 1.0f, 1e-05))
            {
                currentSize = new SizeF(currentSize.Width * scale, currentSize.Height * scale);
                actualSize = new SizeF(actualSize.Width * scale, actualSize.Height * scale);
            }

            // Find the max. dimension
            var largestVal = (!Model.ImageIsSet || Cropped || !ColorKey.IsEmpty ? currentSize : actualSize);

            return (int)Math.Max(1, Math.Max(Math.Abs(largestVal.Width), Math.Abs(largestVal.Height)));
        }

        /// <summary>
        /// Fits the image into the placeholder's bounds.
        /// </summary>
        private void CenterOrCrop(IPlaceholder placeHolder)
        {
            CenterOrCropPlaceholderImage(placeHolder.Location);
        }

        /// <summary>
        /// Fits the image so it covers the placeholder and crops it to the placeholder's frame. The
        /// stored crop and baseline are cleared in Model directly, with no history step. The image
        /// is positioned by GetImageBoundsForCroppedPlaceholder, the crop comes from the
        /// placeholder's offset inside it, and the shape is put back on the placeholder's bounds.
        /// An image without bounds is only centred.
        /// </summary>
        private void CenterOrCropPlaceholderImage(RectangleF placeholderBounds)
        {
            // Clear out any current cropping, before placing in the new container
            // This must happen after setting shape.Asset, because it will set Cropping as well
            Model.Crop.Crop = (DataModelDesign.Shapes.PictureCropRectangleModel)RectangleF.Empty;
            Model.Crop.IsCropped = false;
            lastlocation = RectangleF.Empty;
            lastcroprect = RectangleF.Empty;

            var imageBounds = ImageBounds;
            if (!imageBounds.IsEmpty)
            {
                var location = GetImageBoundsForCroppedPlaceholder(placeholderBounds, imageBounds.Size);
                Location = location;
                if (!Equals(imageBounds.Size, location))
                {
                    var newCrop = new RectangleF(placeholderBounds.X - location.X, placeholderBounds.Y - location.Y, placeholderBounds.Width, placeholderBounds.Height);

                    // Set the Crop rectangle on the Picture
                    SetCropRectangleFromLocation(newCrop);

                    // Set the original size which was stripped when we cropped
                    Location = placeholderBounds;
                }
            }
            else
            {
                Center(placeholderBounds, PlaceholderType == Enums.PlaceholderType.VerticalContent);
            }
        }
        /// <summary>
        /// Size limit handed to the image publisher. The target is first adjusted per asset by the
        /// project. A square twice its larger side, e.g. 800×800 for 400×300, is fitted by
        /// ShrinkImageToFit into a square twice the image's larger side, e.g. 600×600 for 300×200.
        /// The result is rounded.
        /// </summary>
        public Size GetMaxImageSize(System.Drawing.Image image, SizeF targetSize)
        {
            targetSize = Project.MaxSizeByAssetGuid(AssetGuid, targetSize);
            var projectMax = Math.Max(targetSize.Width, targetSize.Height);
            var maxSize = new SizeF(projectMax * 2, projectMax * 2);
            var imageSize = image.Size;
            var picMax = Math.Max(imageSize.Width, imageSize.Height);
            imageSize = new Size((int)Math.Round(picMax * 2f), (int)Math.Round(picMax * 2f));
            maxSize = DrawingHelper.ShrinkImageToFit(new RectangleF(0, 0, imageSize.Width, imageSize.Height), new RectangleF(0, 0, maxSize.Width, maxSize.Height), image).Size;
            return System.Drawing.Size.Round(maxSize);
        }

        /// <summary>
        /// Writes the publish output for one state and adornment, reusing a PublishBackingStoreItem
        /// cached under the publish key. On a hit the SWF file is copied out and the HTML5 image
        /// restored with its bounds and mask, and sprite indexes and offsets go back onto the stage
        /// object. Cached bounds are returned only if the SWF copy succeeded and no HTML5 step
        /// failed; otherwise everything is rebuilt.
        /// </summary>
        private RectangleF ExportEmf(MetaInfoArgs e)
        {
            var playerService = e.Service;
            var shapeState = e.ShapeState;
            var fileName = e.Filename;
            var stageObj = e.StageObject;

            var cacheKey = GetPublishCacheKey(playerService, e.CacheKey);
            IPlayerCache cache = playerService == null ? Project.PlayerCache : playerService.Cache;

            var data = cache.Get(cacheKey) as PublishBackingStoreItem;
            if (data != null)
            {
                bool success = false;
                if (playerService.Swf)
                {
                    if (data.SaveToFile(fileName))
                    {
                        playerService.AddFile(fileName);
                        success = true;
                    }
                }

                if (playerService.Html5)
                {
                    var pngData = data["png"];
                    if (pngData != null)
                    {
                        // The restored image takes the output name with the cached file's
                        // extension, e.g. out.swf with a cached .jpg gives out.jpg in the temp
                        // folder.
                        string html5out = Path.Combine(Project.TempDirectory, Path.GetFileNameWithoutExtension(fileName) + ".png");

                        if (!string.IsNullOrEmpty(pngData.Filename))
                        {
                            string ext = Path.GetExtension(pngData.Filename);
                            html5out = Path.ChangeExtension(html5out, ext);
                        }

                        if (pngData.SaveToFile(html5out))
                        {
                            playerService.AddHtml5File(html5out);

                            if (stageObj != null)
                            {
                                Rectangle bounds = data.Html5Bounds;
                                Zaldaren.Bridgewater.Player.Objects.Data.bwHtml5Data html5Data = new Zaldaren.Bridgewater.Player.Objects.Data.bwHtml5Data(Path.GetFileName(html5out), bounds.Left, bounds.Top, bounds.Width, bounds.Height, 0)
                                {
                                    Mask = ImagePublisher.GetRLEMask(html5out)
                                };

                                stageObj.AddHtml5Data(e.LinkId, html5Data);
                            }
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }

                //update some values
                if (stageObj != null)
                {
                    stageObj.ShadowSpriteIndex = data.ShadowIndex;
                    stageObj.HotSpriteIndexes = data.SpriteIndexes;
                    stageObj.XOffset = data.XOffset;
                    stageObj.YOffset = data.YOffset;
                }

                if (success)
                {
                    return data.Bounds;
                }
            }

            // Miss: the metafile set is built and written as SWF and HTML5 at the absolute shape
            // size. A new cache item records the file, bounds, HTML5 image and sprite data for the
            // next export.
            using (MetaInfo info = GetMetaInfo(e))
            {
                var sources = info.Sources;
                var oldBounds = info.Bounds;

                // See that we have a SWF version, if not then make it
                SizeF size = Size.ToSize();
                size.Width = Math.Abs(size.Width);
                size.Height = Math.Abs(size.Height);

                if (playerService.Swf)
                {
                    ExportToSwf(e.Service, sources, fileName, size.Width, size.Height);
                }

                if (stageObj != null)
                {
                    // An empty hot sprite is registered under the slide shape's key.
                    stageObj.AddHotSpriteIndex(shapeState.ShapeOnSlide.UniqueKey, "{empty}");
                }

                string html5out = null;
                Rectangle cropBounds = Rectangle.Empty;
                if (playerService.Html5)
                {
                    html5out = ExportHtml5(playerService, info, stageObj, fileName, e.LinkId, e, ref cropBounds);
                    if (!string.IsNullOrEmpty(html5out))
                    {
                        playerService.AddHtml5File(html5out);
                    }
                }

                // The reported bounds always include the shape's full size from the origin.
                RectangleF outBounds = RectangleF.Union(oldBounds, new RectangleF(0, 0, size.Width, size.Height));

                var publishItem = new PublishBackingStoreItem(fileName)
                {
                    Bounds = outBounds
                };

                if (playerService.Html5 &&
                    File.Exists(html5out))
                {
                    publishItem["png"] = new PublishBackingStoreItem(html5out);
                    publishItem.Html5Bounds = cropBounds;
                }

                if (stageObj != null)
                {
                    publishItem.SpriteIndexes = stageObj.HotSpriteIndexes;
                    publishItem.XOffset = stageObj.XOffset;
                    publishItem.YOffset = stageObj.YOffset;
                }

                cache.Add(cacheKey, publishItem);

                if (File.Exists(fileName))
                {
                    playerService.AddFile(fileName);
                }

                return outBounds;
            }
        }

        /// <summary>
        /// Exports each adornment of a state to its own file. The name is the state name plus the
        /// adornment flags in a fixed order, e.g. "_default" with Hover and Down gives
        /// "_default_Hover_Down", and the file is prefixed with it in the content folder.
        /// </summary>
        private void ExportObjectStates(bwSlideBase slide, Zaldaren.Player.IPlayerService service, bwStageObject stageObj, IShapeStateInfo state, List<ShapeStateAdornment> adornments, string initialState, string fileName)
        {
            if ((adornments != null) && (adornments.Count > 0))
            {
                foreach (var itr in adornments)
                {
                    var value = new StringBuilder();
                    value.Append(initialState);

                    if (((itr & ShapeStateAdornment.Hover) > 0))
                    {
                        value.Append("_");
                        value.Append("Hover");
                    }

                    if (((itr & ShapeStateAdornment.Down) > 0))
                    {
                        value.Append("_");
                        value.Append("Down");
                    }

                    if (((itr & ShapeStateAdornment.Visited) > 0))
                    {
                        value.Append("_");
                        value.Append("Visited");
                    }

                    if (((itr & ShapeStateAdornment.Selected) > 0))
                    {
                        value.Append("_");
                        value.Append("Selected");
                    }

                    if (((itr & ShapeStateAdornment.Disabled) > 0))
                    {
                        value.Append("_");
                        value.Append("Disabled");
                    }

                    if (((itr & ShapeStateAdornment.DragOver) > 0))
                    {
                        value.Append("_");
                        value.Append("Drag Over");
                    }

                    if (((itr & ShapeStateAdornment.DropCorrect) > 0))
                    {
                        value.Append("_");
                        value.Append("Drop Correct");
                    }

                    if (((itr & ShapeStateAdornment.DropIncorrect) > 0))
                    {
                        value.Append("_");
                        value.Append("Drop Incorrect");
                    }

                    // Starts from the state's own picture. Each named state in the adornment whose
                    // picture differs from the Normal picture replaces it. Later checks win, so
                    // for Hover plus Down the Down picture is used when both differ.
                    var shape = state.ShapeOnState as IPictureShape;
                    var normalShape = state.ShapeOnSlide.States.Default.DefaultShape;
                    if (((itr & ShapeStateAdornment.Visited) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var visitedState2 = States.GetState("Visited").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(visitedState2, normalShape))
                        {
                            shape = visitedState2;
                        }
                    }

                    if (((itr & ShapeStateAdornment.Selected) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Selected").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    if (((itr & ShapeStateAdornment.Hover) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Hover").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    if (((itr & ShapeStateAdornment.Down) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Down").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    if (((itr & ShapeStateAdornment.Disabled) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Disabled").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    if (((itr & ShapeStateAdornment.DragOver) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Drag Over").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    if (((itr & ShapeStateAdornment.DropCorrect) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Drop Correct").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    if (((itr & ShapeStateAdornment.DropIncorrect) > 0))
                    {
                        // If the picture tied to this state is the same as the Normal State, then we
                        // reset it back to the original
                        var widthState = States.GetState("Drop Incorrect").ShapeOnState as IPictureShape;
                        if (!AreSameStateShape(widthState, normalShape))
                        {
                            shape = widthState;
                        }
                    }

                    // An adornment with no picture to use is not exported.
                    if (shape != null)
                    {
                        shape.ExportMetafile(slide, service, state, itr, null, value.ToString(), ChangeFilename(service, value.ToString(), fileName), stageObj);
                    }
                }
            }
        }

        #region Export

        /// <summary>
        /// Exports one state with no adornment.
        /// </summary>
        public RectangleF Export(bwSlideBase slide, Zaldaren.Player.IPlayerService service, IShapeStateInfo state, string fileName, bwStageObject stageObj, string linkId)
        {
            return ExportMetafile(slide, service, state, ShapeStateAdornment.None, null, linkId, fileName, stageObj);
        }

        #endregion

        /// <summary>
        /// Derives compression settings from the current display bitmap and the shape size before a
        /// raster export; metafile or missing images give null. Resizing is switched off unless the
        /// service is scrubbing. A picture drawn as a shape is never lossy; otherwise a JPEG asset
        /// always is.
        /// </summary>
        private void EnsureCompressionSettings(Zaldaren.Player.IPlayerService service)
        {
            lock (SyncRoot)
            {
                using (IImageContainer container = GetImage())
                {
                    Bitmap image = container?.Image as Bitmap;
                    if (image != null)
                    {
                        CompressionSettings = ImageCompression.GetCompressionSettings(image, Size);

                        if (service == null || !service.Scrubbing) // Don't resize while scrubbing
                        {
                            CompressionSettings.RequiresResize = false;
                        }

                        CompressionSettings.IsLossy = !DrawAsShape && (Asset.AssetType == Enums.AssetType.Jpeg || CompressionSettings.IsLossy);
                    }
                    else
                    {
                        CompressionSettings = null;
                    }
                }
            }
        }

        /// <summary>
        /// Size a new image gets. A metafile gets its display size. Other images keep their pixel
        /// size, fitted by ShrinkImageToFit into the slide's rectangle when wider or taller than
        /// the slide. A null slide leaves the pixel size.
        /// </summary>
        public static SizeF CalculateBestSize(Image image, ISlideBase slide)
        {
            if (image is System.Drawing.Imaging.Metafile)
            {
                return image.DisplaySize();
            }

            SizeF size = image.Size;
            if (slide != null)
            {
                Size slideSize = slide.Size;
                if (size.Width > slideSize.Width || size.Height > slideSize.Height)
                {
                    Rectangle vDestRect = new Rectangle(0, 0, slideSize.Width, slideSize.Height);
                    Rectangle vImgBounds = new Rectangle(0, 0, image.Width, image.Height);
                    vImgBounds = DrawingHelper.ShrinkImageToFit(vDestRect, vImgBounds, image);
                    return vImgBounds.Size;
                }
            }

            return size;
        }

        /// <summary>
        /// Centres the image on the placeholder and, when it is larger along the compared side,
        /// scales it down but still covers the placeholder. The compared side is height for a
        /// portrait placeholder and width otherwise. An 800×400 image in a 400×300 placeholder at
        /// the origin gives ratio 0.5, i.e. 400×200, which is too short. The scale becomes 300/400
        /// = 0.75, giving 600×300 at (-100, 0).
        /// </summary>
        public static RectangleF GetImageBoundsForCroppedPlaceholder(RectangleF placeHolderBounds, SizeF imageSize)
        {
            PointF center = ImagingHelper.CenterPt(placeHolderBounds);
            RectangleF imageBounds = new RectangleF(center.X - (imageSize.Width / 2), center.Y - (imageSize.Height / 2), imageSize.Width, imageSize.Height);

            bool constrainHeight = placeHolderBounds.Width < placeHolderBounds.Height;

            RectangleF ScaleBoundsDown(float scale)
            {
                RectangleF scaledBounds = new RectangleF(0, 0, imageBounds.Width * scale, imageBounds.Height * scale);
                if (Math.Round(scaledBounds.Width) < Math.Round(placeHolderBounds.Width) || Math.Round(scaledBounds.Height) < Math.Round(placeHolderBounds.Height))
                {
                    // If our scale too small, scale to fit instead
                    scale = constrainHeight ? placeHolderBounds.Width / imageBounds.Width : placeHolderBounds.Height / imageBounds.Height;

                    scaledBounds = new RectangleF(0, 0, imageBounds.Width * scale, imageBounds.Height * scale);
                }

                scaledBounds.X = center.X - (scaledBounds.Width / 2f);
                scaledBounds.Y = center.Y - (scaledBounds.Height / 2f);

                return scaledBounds;
            }

            var ratio = (constrainHeight ? placeHolderBounds.Height / imageBounds.Height : placeHolderBounds.Width / imageBounds.Width);
            // An image no larger than the placeholder along the compared side keeps its own size,
            // centred.
            if (ratio < 1)
            {
                imageBounds = ScaleBoundsDown(ratio);
            }

            return imageBounds;
        }

        /// <summary>
        /// Puts a state-prefixed copy of the file name in the content folder, e.g. "Hover" and
        /// ".../pic.swf" give "Hover_pic.swf" there.
        /// </summary>
        private static string ChangeFilename(Zaldaren.Player.IPlayerService service, string stateName, string fullPath)
        {
            string fileName = Path.GetFileName(fullPath);
            return Path.Combine(service.ContentFolder, stateName + "_" + fileName);
        }

        #region IAssetInfo

        /// <summary>
        /// Full image's pixel size, rounded.
        /// </summary>
        Size IAssetInfo.OriginalSize => ImageBounds.Size.ToSize();

        /// <summary>
        /// Does nothing when the image has no size; otherwise ResetSize runs between ResetSize move
        /// notifications, and OnMoved is raised even if it throws.
        /// </summary>
        void IAssetInfo.ResetToOriginalSize()
        {
            var originalSize = (this as IAssetInfo).OriginalSize;
            if (!originalSize.IsEmpty)
            {
                OnMoving(MoveReason.ResetSize);
                try
                {
                    ResetSize();
                }
                finally
                {
                    OnMoved(MoveReason.ResetSize);
                }
            }
        }

        #endregion

        /// <summary>
        /// Changing the picture is allowed only when the editing context state has its own shape.
        /// </summary>
        bool IChangePicture.CanChange => EditingContextState.ShapeOnState != null;

        /// <summary>
        /// Takes the replacement from an existing asset first, then from a file, and otherwise from
        /// an in-memory image whose custom name sets the display name.
        /// </summary>
        void IChangePicture.LoadFromReplacementImageInfo(IReplacementImageInfo replacementImageInfo)
        {
            if (replacementImageInfo.Asset != null)
            {
                LoadFromAsset(() => replacementImageInfo.Asset);
            }
            else if(replacementImageInfo.FileInfo != null)
            {
                LoadFromAsset(() => ProjectFile.Current.Assets.CreateAsset(replacementImageInfo.FileInfo.FullName));
            }
            else
            {
                var newAsset = ProjectFile.Current.Assets.CreateAsset(replacementImageInfo.Image, replacementImageInfo.FileInfo?.FullName, mutableAsset =>
                {
                    if (!string.IsNullOrEmpty(replacementImageInfo.CustomName))
                    {
                        mutableAsset.CalculateDisplayName(replacementImageInfo.CustomName);
                    }
                });
                LoadFromAsset(() => newAsset);
            }
        }

        /// <summary>
        /// Replacement can't be reset, and the explicit Reset does nothing.
        /// </summary>
        bool IChangePicture.CanReset => false;

        void IChangePicture.Reset()
        {
        }

        float IPictureFormat.Opacity
        {
            get { return Opacity; }
            set { Opacity = value; }
        }

        /// <summary>
        /// Resets opacity and colour key on the shape as well as the fill's picture settings.
        /// </summary>
        void IPictureFormat.Reset()
        {
            Opacity = 100;
            ColorKey = Color.Empty;

            PictureFormat.Reset();
        }
        /// <summary>
        /// Puts the new asset into this picture, the picture being edited and every other state
        /// picture showing the edited picture's asset, each keeping its top-left corner. A vector
        /// asset instead replaces this shape with a vector graphic shape. Corners of this and the
        /// edited picture are taken before any asset changes; states are assigned first, then the
        /// edited picture, then this one.
        /// </summary>
        private void LoadFromAsset(System.Func<IAsset> assetFunc)
        {
            IAsset asset = assetFunc();
            if (asset is IVectorAsset)
            {
                ReplaceWithNewShapeType<IPictureShape, IVectorGraphicShape>(this, asset);
                return;
            }

            var editShape = EditingContextShape<IPictureShape>();
            var toReplaceAssetGuid = editShape.Asset?.Guid ?? editShape.AssetGuid;

            IPictureShape rootShape = this;
            ResetAssetPreservingLocation(rootShape, asset, () =>
            {
                ResetAssetPreservingLocation(editShape, asset, () =>
                {
                    var states = States;
                    foreach (var state in states?.Select(s => s.DefaultShape).OfType<IPictureShape>().Where(p => p != editShape && p != rootShape && p.AssetGuid == toReplaceAssetGuid) ?? Enumerable.Empty<IPictureShape>())
                    {
                        ResetAssetPreservingLocation(state, asset);
                    }
                });
            });
        }

        /// <summary>
        /// Assigning Asset can move and resize the shape. The new size is kept, but the top-left
        /// corner taken before beforeSet runs is put back.
        /// </summary>
        private void ResetAssetPreservingLocation(IPictureShape shape, IAsset newAsset, Action beforeSet = null)
        {
            var previousLocation = shape.PrivateData.Location.Location;
            beforeSet?.Invoke();
            shape.Asset = newAsset;
            var newLocation = shape.PrivateData.Location;
            newLocation.Location = previousLocation;
            shape.PrivateData.Location = newLocation;
        }

        /// <summary>
        /// Swaps the asset in this picture when it uses the old one, keeping its corner, then in
        /// its states and in the appearance if that uses assets.
        /// </summary>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                ResetAssetPreservingLocation(this, replacementAssetInfo.NewAsset, null);
            }
            States?.ReplaceAsset(replacementAssetInfo);
            (InternalAppearance as IAssetUser)?.ReplaceAsset(replacementAssetInfo);
        }
        /// <summary>
        /// A state picture counts as the Normal one when asset, size and outline path match and its
        /// alt text is empty or equal. Either one being null counts as different.
        /// </summary>
        private static bool AreSameStateShape(IShape stateShape, IShape normalStateShape)
        {
            if (stateShape is null || normalStateShape is null)
            {
                return false;
            }

            return stateShape.AssetGuid == normalStateShape.AssetGuid && stateShape.Size == normalStateShape.Size &&
                   PathsAreEqual(stateShape, normalStateShape) &&
                   (string.IsNullOrEmpty(stateShape.AltText) || string.Equals(stateShape.AltText, normalStateShape.AltText, StringComparison.CurrentCulture));
        }

        /// <summary>
        /// Outlines match when both are absent, or when both renderers are of one type and draw the
        /// same path into a 100×100 rectangle.
        /// </summary>
        private static bool PathsAreEqual(IShape stateShape, IShape normalStateShape)
        {
            if ((stateShape.Renderer is null) && (normalStateShape.Renderer != null))
            {
                return false;
            }

            if ((stateShape.Renderer != null) && (normalStateShape.Renderer is null))
            {
                return false;
            }

            if ((stateShape.Renderer is null) && (normalStateShape.Renderer is null))
            {
                return true;
            }

            if (stateShape.Renderer.GetType() != normalStateShape.Renderer.GetType())
            {
                return false;
            }

            var rectangle = new RectangleF(Point.Empty, new SizeF(100, 100));
            using (GraphicsPath path1 = new GraphicsPath(), path2 = new GraphicsPath())
            {
                stateShape.Renderer.AddToPath(path1, rectangle);
                normalStateShape.Renderer.AddToPath(path2, rectangle);

                return path1.IsEqual(path2);
            }
        }

        /// <summary>
        /// Exposes the shape's history recording through IShape.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            AddHistory(actionName);
        }
    }
}
