/*
 * Defines a full-slide background picture shape that stays at the bottom and is resized from every
 * handle. On initialization it hides the hand cursor, enables all handles and positions the image
 * against the slide bounds. For publishing it keeps the image at its own size, uses JPEG quality
 * 100, skips asset optimization and puts the stage object at depth 1. It reports that it cannot be
 * shown on the timeline through ITime.CanShow.
 */
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.Publish.Globalization.Xliff;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Dnd;
using ElbeLia.Graphics;
using ElbeLia.Shapes.Workarounds;
using ElbeLia.SubFrame;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Interfaces.Model;

namespace ElbeLia.DataModel.Shapes.SubFrame
{
    [Serializable]
    public sealed class BackgroundPicture : Picture<BackgroundPictureShapeModel>, IBackgroundPictureShape
    {
        public BackgroundPicture():  base(new BackgroundPictureShapeModel())
        {
        }

        public BackgroundPicture(BackgroundPictureShapeModel model) : base(model)
        {
        }

        bool ITime.CanShow => false;

        private BackgroundPicture(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Calls the base first so the image and slide exist before the layer handles and location
        /// are set.
        /// </summary>
        public override void Initialize(ISlideBase slide, Image image, string customName = null)
        {
            base.Initialize(slide, image, customName);
            UseHandCursor = false; 
            Layer.SizeHandles = Handles.All;
            InitializeLocation();
        }

        public override bool CanPublish => true;

        protected override Type LayerType => typeof(BackgroundPictureLayer);
        
        /// <summary>
        /// The handles are set on the new layer too, because this path does not go through
        /// Initialize.
        /// </summary>
        protected override ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
        {
            BackgroundPictureLayer layer = new BackgroundPictureLayer(layers, shape);
            layer.SizeHandles = Handles.All;
            return layer;
        }

        /// <summary>
        /// Uses the larger side as the size limit, so the image is never capped below its own size.
        /// For example, a 1920×1080 image gives 1920.
        /// </summary>
        protected override int? GetMaxImageSizeOverride(Image image)
        {
            return Math.Max( image.Width,  image.Height);
        }

        public override bool KeepOnBottom => true;

        public override int GetJpegQuality(IPlayerService playerService)
        {
            return 100;
        }

        public override bool OptimizeAsset => false;

        /// <summary>
        /// Depth 1 places the background beneath the other stage objects the base sets up.
        /// </summary>
        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);
            stageobj.Depth = 1;
        }

        private void InitializeLocation()
        {
            // Without an image the location is left untouched.
            var image = GetImage()?.Image;
            if (image != null)
            {
                // Both rectangles start at the origin, so only the sizes matter when the picture
                // is placed against the slide.
                Location = DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, this.Slide.Size), new Rectangle(Point.Empty, image.Size));
            }
        }
    }
}
