/*
 * A base for shapes rendered from an SWF movie, caching one rendered bitmap and deciding when that
 * bitmap is stale. The cache is cleared on visual dirtying (except editing-context changes), on
 * ClearCache, on a size change of more than half a unit, on a new flash frame and before cloning.
 * After each paint, the slide layout, its version and a scale of 1 are recorded. SwfCache compares
 * them against the current layout and drops the bitmap when they differ. SwfShape is the concrete
 * movie shape: it wraps a project asset, takes its display name from the asset file and copies
 * that file into the publish folder when exporting.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Player;
using Zaldaren.Timeline.Model;
using Zaldaren.Utility;
using Zaldaren.Resources;
using Zaldaren.DataModel.Design;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public abstract class SwfBase<TModel> : TextBoxBase<TModel>, ISwfBaseShape where TModel : SwfBaseShapeModel,new()
    {
   
        /// <summary>
        /// Frame of the movie to display; changing it through FlashFrame clears the cache.
        /// </summary>
        private int flashframe;
        /// <summary>
        /// Scale in effect when the cache was built; UpdateState resets it to 1, and CacheValid
        /// accepts only values within 0.00001 of 1.
        /// </summary>
        private float scale;
        /// <summary>
        /// Version and instance of the slide layout recorded at the last paint; CacheValid compares
        /// the current layout against both.
        /// </summary>
        private int layoutversion;
        private IBaseLayout layout;
        /// <summary>
        /// Rendered bitmap owned by this shape; it is disposed whenever it is replaced or cleared.
        /// </summary>
        private Bitmap cache;

        protected SwfBase(TModel model)
            : base(model)
        {
        }

        protected SwfBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

 


        protected override Type LayerType
        {
            get
            {
                return typeof(SWFBaseLayer);
            }
        }

        public override void MakeDirty(bool visualChange, DirtyReason reason)
        {
            base.MakeDirty(visualChange, reason);

            // Editing-context changes are marked visual but do not change the rendered movie, so
            // the cache survives them.
            if (visualChange && (reason != DirtyReason.EditingContextChange))
            {
                this.ClearSwfCache();
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            this.ClearSwfCache();
        }

        protected override void OnLocationChanged(LocationEventArgs e)
        {
            base.OnLocationChanged(e);
            var newlocation = e.NewLocation;
            // a very large swf will consume lots of memory each time it renderered, therefore if does get clared during a resize then the Flash movie needs to be re-renderered.


            if (this.HasLayer)
            {
                // The combined width and height change must exceed 0.5. Going from 100x50 to
                // 100.3x50.1 (0.4) keeps the bitmap, while going to 101x50 (1.0) clears it. A move
                // without a resize never clears it.
                if (
             (Math.Abs(this.Layer.OldLocation.Width - newlocation.Width) + Math.Abs(this.Layer.OldLocation.Height - newlocation.Height)) > .5)
                {
                    this.ClearCache();
                    this.ClearSwfCache();
                }
            }
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            this.Model.Name = Properties.Resources.SWF;
            this.Center();
            this.SelectOnly(ShapeSelectionReason.Added);
        }

        public override bool DeleteIfEmpty
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsStates
        {
            get
            {
                return false;
            }
        }
        public override bool CanChangeShapeType => false;
        public virtual int FlashFrame
        {
            get
            {
                return this.flashframe;
            }
            set
            {
                // Setting the same frame again does not discard the rendered bitmap.
                if (this.flashframe != value)
                {
                    this.flashframe = value;
                    this.ClearSwfCache();
                    this.Invalidate();
                }
            }
        }

        public override object Clone()
        {
            // The bitmap is released before base cloning runs, so a field copy made during cloning
            // sees no cache.
            this.ClearSwfCache();
            var copy = base.Clone();
            return copy;
        }

        protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
        {
            // Exported unconditionally, whatever the shape state or stage object.
            return true;
        }
        protected override void OnPainted(EventArgs e)
        {
            base.OnPainted(e);
            //when a swf has finished drawing, the state id is updated so as if the swf needs to update something like data driven
            //resizing it won't get cleared when the layout changes!
            this.UpdateState();
        }
        /// <summary>
        /// Records the layout that the current bitmap matches. With no slide, the recorded layout
        /// is kept and only the scale is reset.
        /// </summary>
        private void UpdateState()
        {
            if (this.Slide != null)
            {
                var currentlayout = this.Slide.Layout;
                if (currentlayout != null)
                {
                    this.layoutversion = (currentlayout).Version;
                }
                this.layout = currentlayout;
            }
            this.scale = 1;
        }

        protected bool CacheValid
        {
            get
            {

                // No slide or no layout means the cache is treated as stale.
                var currentlayout = this.Slide?.Layout;
                if (currentlayout != null && this.layoutversion == (currentlayout).Version)
                {
                    // A null recorded layout still passes, provided the version matches.
                    if (this.layout == null || ReferenceEquals(this.layout, currentlayout))
                    {
                        return FloatingPointHelper.Equal(this.scale, 1, 0.00001);
                    }
                }
                return false;
            }
        }
        internal Bitmap SwfCache
        {
  
            get
            {
                // Stale bitmaps are dropped and the current state recorded, so the getter returns
                // null until a new bitmap is stored.
                if ((!this.CacheValid))
                {
                    this.ClearSwfCache();
                    this.UpdateState();
                }
                return this.cache;
            }
            set
            {
                if (this.cache != value)
                {
                    this.ClearSwfCache();
                    if (value != null)
                    {
                        // Stores a copy, so the caller keeps ownership of the bitmap it passed in.
                        this.cache = new Bitmap(value);
                    }
                    else
                    {
                        this.cache = null;
                    }
                }
            }
        }
        public void ClearSwfCache()
        {
            // Disposal and reset happen under the shared sync root, so two clears cannot dispose
            // the same bitmap twice.
            lock (base.SyncRoot)
            {
                if (this.cache != null)
                {
                    this.cache.Dispose();
                    this.cache = null;
                }
            }
        }
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

    }

    [Serializable]
    public sealed class SwfShape : SwfBase<Zaldaren.DataModel.Design.Shapes.SwfShapeModel>
    {
        public SwfShape()
            : base(new Zaldaren.DataModel.Design.Shapes.SwfShapeModel())
        {
        }
               public SwfShape(Zaldaren.DataModel.Design.Shapes.SwfShapeModel model)
            : base(model)
        {
        }

        private SwfShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            this.Model.Name = Properties.Resources.Movie;
            // Movies keep their aspect ratio and resize to fit their content.
            this.LockAspectRatio = true;
            this.Autofit = Zaldaren.DataModel.Enums.Autofit.Resize;
            this.Center();
            this.SelectOnly(ShapeSelectionReason.Added);
        }

        internal void Initialize(ISlideBase slide, string fileName)
        {
            // The file name is required, because an asset is created from it through the slide's
            // project.
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            var asset = ((IProjectBase)slide.Project).Assets.CreateAsset(fileName);
            this.Initialize(slide, asset);
        }

        private void Initialize(ISlideBase slide, IAsset asset)
        {
            // The slide is initialized before the asset is checked, so a null asset throws after
            // the shape is already attached to the slide.
            this.Initialize(slide);
            this.Asset = asset ?? throw new ArgumentNullException(nameof(asset));
            this.Center();
            this.SelectOnly(ShapeSelectionReason.Added);
        }



        protected override StockImages TimeLayerIconType
        {
            get
            {
                return Zaldaren.Resources.StockImages.Icon_Movie;
            }
        }

        public override string Name
        {
            get
            {
                var asset = this.Asset;
                // Prefers the asset's original file name (for example intro.swf from a full path);
                // a name set through the setter shows only when there is no asset or no file name.
                if ((asset != null) && (!string.IsNullOrEmpty(asset.OriginalFilename)))
                {
                    return Path.GetFileName(asset.OriginalFilename);
                }
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        protected override Type LayerType => typeof(SWFLayer);



        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
        {
            // The exported file is named after the asset key and written only if it is absent, so
            // shapes sharing an asset share one file.
            var flashFileName = "swf_" + this.Asset.UniqueKey + ".swf";
            var flashFilePath = Path.Combine(e.Service.ContentFolder, flashFileName);
            if (!File.Exists(flashFilePath))
            {
                //Export the file to the specified folder
                this.Asset.SaveAssetToFile(flashFilePath);
            }
            var vid = new bwSwfData(this.GetAltText(e.Service, out _), string.Empty)
            {
                Asset = new bwAsset(bwAssetType.Swf)
                {
                    Url = e.Service.ContentFolderName + "/" + flashFileName,
                    Width = (int)this.Width,
                    Height = (int)this.Height
                }
            };
            var data = new bwObjectData { SwfData = vid };
            return data;
        }

    }
}
