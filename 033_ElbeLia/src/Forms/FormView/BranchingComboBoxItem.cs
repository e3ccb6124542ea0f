/*
 * Represents one entry of the branching combo box and supplies what the Metro combo box needs to
 * draw it: text, image, height, header flag and value. Type decides the text and the image. Any
 * item with a Scene set is drawn as a short header row, and all others are drawn as full-height
 * rows. Value is the Guid of the slide, else of the scene, else Guid.Empty, so the next, previous,
 * finish, unassigned and none entries all share Guid.Empty. The single image field caches either a
 * copied slide thumbnail or the mirrored previous arrow, and disposing the item releases it.
 */
using System;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren;

namespace ElbeLia.Forms.FormView
{
    internal sealed class BranchingComboBoxItem : DisposableBase, IMetroComboBoxItem
    {
        private const int Headerheight = 18;
        private const int Itemheight = 36;
        /// <summary>
        /// Created once per item and passed with every thumbnail request, so repeated requests from
        /// this item use the same id.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();
        /// <summary>
        /// Holds only bitmaps this item created itself; shared stock images are returned directly
        /// and never stored here, so disposing the item releases only its own copies.
        /// </summary>
        private Image image;
        /// <summary>
        /// Type used when a creator sets none.
        /// </summary>
        private ShapeBranchingType type = ShapeBranchingType.NextSlide;
        private Zaldaren.Design.IScene scene;
        private Zaldaren.Design.ISlide slide;

        public ShapeBranchingType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public Guid Guid
        {
            get
            {
                if (this.slide != null)
                    return this.slide.Guid;
                if (this.scene != null)
                    return this.scene.Guid;
                return Guid.Empty;
            }
        }

        public Zaldaren.Design.ISlide Slide
        {
            get
            {
                return this.slide;
            }
            set
            {
                this.slide = value;
            }
        }

        public Zaldaren.Design.IScene Scene
        {
            get
            {
                return this.scene;
            }
            set
            {
                this.scene = value;
            }
        }

        public int DisplayHeight
        {
            get
            {
                // Rows are 36 high and headers 18; whether a Scene is set decides the height, not
                // the Type.
                int num = 36;
                if (this.scene != null)
                    num = 18;
                return num;
            }
        }

        public int Index { get; set; }

        public override string ToString()
        {
            // A Scene item with no Scene keeps this empty string, and any type not listed below
            // falls back to the Other text.
            string str = string.Empty;
            if (this.Type == ShapeBranchingType.NextSlide)
                str = Properties.Resources.NextSlide;
            else if (this.type == ShapeBranchingType.PreviousSlide)
                str = Properties.Resources.PreviousSlide;
            else if (this.Type == ShapeBranchingType.Slide)
                str = this.Slide != null ? this.Slide.DisplayName : Properties.Resources.BNoneB;
            else if (this.type == ShapeBranchingType.Scene)
            {
                if (this.Scene != null)
                    str = this.Scene.DisplayName;
            }
            else if (this.type == ShapeBranchingType.Unassigned)
                str = Properties.Resources.Unassigned;
            else if (this.type == ShapeBranchingType.Finish)
                str = Properties.Resources.FinishQuiz;
            else
                str = Properties.Resources.Other;
            return str;
        }

        private System.Drawing.Image GetThumbnail()
        {
            // The thumbnail is built on the first call and cached. A null Slide casts to null and
            // returns null. A thumbnail with no image leaves the cache empty, so the next call
            // tries again.
            if (this.image == null)
            {
                IThumbnailFactory thumbnailFactory = (IThumbnailFactory)this.Slide;
                if (thumbnailFactory != null)
                {
                    using (IThumbnail thumbnail = thumbnailFactory.GetThumbnail(35, this.thumbnailid))
                    {
                        if (thumbnail?.Image != null)
                            this.image = (System.Drawing.Image)new Bitmap(thumbnail.Image);
                    }
                }
            }
            return this.image;
        }

        protected override void DisposeManagedResources()
        {
            // Releases whichever bitmap the item cached, either the thumbnail copy or the mirrored
            // arrow, and clears the field.
            if (this.image == null)
                return;
            this.image.Dispose();
            this.image = (System.Drawing.Image)null;
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        public object Value
        {
            get
            {
                return (object)this.Guid;
            }
        }

        public string Description
        {
            get
            {
                return this.ToString();
            }
        }

        public string Warning
        {
            get
            {
                return string.Empty;
            }
        }

        public bool CanSelect
        {
            get
            {
                return true;
            }
        }

        public bool IsHeader
        {
            get
            {
                // Agrees with DisplayHeight: any item with a Scene is a header, whatever its Type.
                return this.scene != null;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                if (this.Type == ShapeBranchingType.NextSlide)
                    return (System.Drawing.Image)StockResources.GetSharedImage(StockImages.ArrowRight);
                if (this.type == ShapeBranchingType.PreviousSlide)
                {
                    if (this.image == null)
                    {
                        // The shared stock arrow is copied before flipping, because RotateFlip
                        // changes a bitmap in place and would otherwise mirror the shared image
                        // everywhere it is used.
                        this.image = (System.Drawing.Image)new Bitmap((System.Drawing.Image)StockResources.GetSharedImage(StockImages.ArrowRight));
                        this.image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    return this.image;
                }
                if (this.type == ShapeBranchingType.Finish)
                    return (System.Drawing.Image)StockResources.GetSharedImage(StockImages.Finish);
                // Slide items, including the none entry whose Slide is null, get their image from
                // GetThumbnail.
                if (this.Type == ShapeBranchingType.Slide)
                    return this.GetThumbnail();
                return (System.Drawing.Image)null;
            }
        }

        public ContentAlignment ImageAlignment
        {
            get
            {
                return ContentAlignment.MiddleLeft;
            }
        }

        public int ItemHeight
        {
            get
            {
                return this.DisplayHeight;
            }
        }
    }
}
