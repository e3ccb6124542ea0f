/*
 * Supplies the shared behaviour of Flash movie shapes built on a text box: the layer type they
 * use, that they always export, and that they cannot change shape type or hold states. It also
 * keeps a bitmap cache of the rendered movie. The cache is guarded by SyncRoot and dropped on a
 * dirtying visual change, a resize, a new FlashFrame, a cache clear or a clone. After each paint
 * UpdateState records the slide layout and its version, and CacheValid compares the current layout
 * against that snapshot.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes
{
    [Serializable]
    public abstract class SWFBase:TextBoxBase, ISwfBaseShape
    {

        #region Serialization

        protected SWFBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }


        #endregion

        protected override Type LayerType
        {
            get
            {
                return typeof(SWFBaseLayer);
            }
        }

        public override void MakeDirty(bool visualChange, DirtyReason reason)
        {
            base.MakeDirty(visualChange,reason);
            // Editing-context changes are excluded, so switching context alone keeps the cached
            // bitmap.
            if (visualChange && reason != DirtyReason.EditingContextChange)
            {
                ClearSwfCache();
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            ClearSwfCache();
        }

        protected override void OnLocationChanged(LocationEventArgs e)
        {
            base.OnLocationChanged(e);
            RectangleF location = e.NewLocation;
            if (HasLayer)
            {
                // Only a size change of more than half a pixel, summed over width and height,
                // clears the caches. For example, width 100 to 100.3 and height 50 to 50.3 gives
                // 0.6 and clears, while a pure move keeps them. HasLayer is checked first because
                // OldLocation comes from the layer.
                if (Math.Abs(Layer.OldLocation.Width - location.Width) + Math.Abs(Layer.OldLocation.Height - location.Height) > .5)
                {
                    this.ClearCache();
                    this.ClearSwfCache();
                }
            }
        }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            name = Zaldaren.Design.Properties.Resources.SWF;
            Center();
            SelectOnly(ShapeSelectionReason.Added);
        }

        protected SWFBase()
        {
        }
        protected SWFBase(SWFBase other, CopyOptions copyOptions):base(other, copyOptions)
        {

        }
        protected SWFBase(XElement xelement, IXContext context): base(xelement, context)
        {

        }
        public override bool DeleteIfEmpty
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsStates => false;


        public override bool CanChangeShapeType
        {
            get { return false;  }
        }

        private int flashFrame;
        /// <summary>
        /// Setting the same frame again does nothing; a new frame clears the cache and repaints.
        /// </summary>
        public virtual int FlashFrame
        {
            get
            {
                return this.flashFrame;
            }
            set
            {
                if (this.flashFrame != value)
                {
                    this.flashFrame = value;
                    ClearSwfCache();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The cached bitmap is disposed before base.Clone runs, so none exists at the moment of
        /// copying.
        /// </summary>
        public override object Clone()
        {
            ClearSwfCache();
            return base.Clone();
        }

        /// <summary>
        /// Export does not depend on the service, the stage object or the state.
        /// </summary>
        protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
        {
            return true;
        }

        protected override void OnPainted(EventArgs e)
        {
            base.OnPainted(e);
            UpdateState();
        }
        private int layoutVersion;
        private IBaseLayout layout;
        /// <summary>
        /// Records which layout object and which version the last paint used, and resets scale to
        /// 1; with no slide, only scale is reset.
        /// </summary>
        private void UpdateState()
        {
            if (Slide is not null)
            {
                //update state
                IBaseLayout layout = Slide.Layout;

                if (layout is not null)
                    this.layoutVersion = layout.Version;

                this.layout = layout;
            }
            scale = 1.0f;
        }
        private float scale;

        /// <summary>
        /// True only while the slide's layout is the same object with the same version as at the
        /// last paint and scale is 1. For example, a recorded version 3 against a current 4 makes
        /// it false. It reads Slide.Layout, so Slide must be set.
        /// </summary>
        protected bool CacheValid
        {
            get
            {
                return (Slide.Layout == null || layoutVersion == Slide.Layout.Version) && (layout == null || layout == Slide.Layout) && scale == 1.0F;
            }
        }
        private Bitmap cache;

        /// <summary>
        /// Disposal and reset happen inside one lock on SyncRoot, so other code locking SyncRoot
        /// never sees a disposed bitmap still in the field.
        /// </summary>
        public void ClearSwfCache()
        {
            lock (SyncRoot)
            {
                this.cache?.Dispose();
                this.cache = null;
            }
        }
    }
}
