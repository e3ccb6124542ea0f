/*
 * Maps a shape's bounds from an old presentation size to a new one and stores its settings in a
 * ResizeCalculatorModel. Update records the mode, fill anchor, crop rectangle, new size and old
 * size, and increments Version. CalculateBounds then reads the stored CurrentSize and LastSize and
 * hands them to the scale, crop or fill calculation chosen by Mode, so Update must run first for
 * the result to reflect a resize. Each path returns the input bounds unchanged when its result
 * reports NaN. Save and Restore move this state through the history system, and
 * LegacySetObjectData reads it back by name.
 */
using System.Drawing;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Enums;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Serialization = Zaldaren.Runtime.Serialization.Serialization;

namespace Zaldaren.Design.DataModel.Slides
{
    /// <summary>
    /// Represents a resize calculator that determines the bounds of a presentation when resized.
    /// </summary>
    [Serializable]
    public sealed class ResizeCalculator : ModelItem<ResizeCalculatorModel>, IResizeCalculator
    {
        /// <summary>
        /// Gets or sets the resize mode of the resize calculator.
        /// </summary>
        /// <value>The resize mode, which indicates how the presentation is resized when resizing the calculator.</value>
        public ResizeMode Mode
        {
            get => (ResizeMode) Model.Mode;
            set => Model.Mode = value;
        }

        private ResizeFillAnchor FillAnchor
        {
            get => (ResizeFillAnchor) Model.FillAnchor;
            set => Model.FillAnchor = value;
        }

        public Rectangle CropRectangle
        {
            get => Model.CropRectangle;
            // The setter writes through the model member's Value instead of replacing the member
            // itself, so the model keeps the same holder object.
            set => Model.CropRectangle.Value = value;
        }

        /// <summary>
        /// Gets the size of the presentation after it was resized.
        /// </summary>
        /// <value>The current size of the presentation.</value>
        public Size CurrentSize
        {
            get => Model.CurrentSize;
            private set => Model.CurrentSize.Value = value;
        }

        /// <summary>
        /// Gets or sets the size of the presentation before it was resized.
        /// </summary>
        /// <value>The last size of the presentation before it was resized.</value>
        private Size LastSize
        {
            get => Model.LastSize;
            set => Model.LastSize.Value = value;
        }

        /// <summary>
        /// Incremented once per Update call, so it counts how many times the resize settings have
        /// been replaced.
        /// </summary>
        [XmlIgnore]
        private ulong Version
        {
            get => Model.Version;
            set => Model.Version = value;
        }

        /// <summary>
        /// Represents a resize calculator that determines the bounds of a presentation when resized.
        /// </summary>
        public ResizeCalculator() : base(new ResizeCalculatorModel())
        {
        }
        
        /// <summary>
        /// Represents a resize calculator that determines the bounds of a presentation when resized.
        /// </summary>
        public ResizeCalculator(ResizeCalculatorModel model) : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResizeCalculator" /> class from serialization information.
        /// </summary>
        /// <param name="info">The serialization information used to deserialize the object.</param>
        /// <param name="context">The context of the serialization process.</param>
        /// <remarks>
        /// This constructor is used by the serialization framework to intercept the deserialization process before 'OnDeserialization' is called.
        /// </remarks>
        private ResizeCalculator(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        
        /// <summary>
        /// Scales position and size by separate per-axis ratios. For example, old 800x600 and new
        /// 1600x600 give ratio (2, 1), so bounds (100, 50, 200, 100) become (200, 50, 400, 100). A
        /// zero old dimension makes the float division give infinity, or NaN when the new dimension
        /// is also zero.
        /// </summary>
        private static RectangleF CalculateScaleBounds(Size newSize, Size oldSize, RectangleF bounds, bool lockAspectRatio)
        {
            SizeF ratio = new((float) newSize.Width / oldSize.Width, (float) newSize.Height / oldSize.Height);
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "CalculateScaleBounds(newSize={0}, oldSize={1}, [ratio={2}], bounds={3})", newSize, oldSize, ratio, bounds));
            RectangleF value = new(bounds.Left * ratio.Width, bounds.Top * ratio.Height, bounds.Width * ratio.Width, bounds.Height * ratio.Height);

            if (lockAspectRatio)
            {
                // The ratio is at least 1, so the box passed to ShrinkRectangleToFit is never
                // smaller than the original bounds. Only the width and height from that call are
                // kept, and the scaled X and Y stay as they are.
                float maxRatio = Math.Max(1f, Math.Max(ratio.Width, ratio.Height));
                RectangleF lockedValue = DrawingHelper.ShrinkRectangleToFit(value, new RectangleF(0, 0, bounds.Width * maxRatio, bounds.Height * maxRatio));
                value = new RectangleF(value.X, value.Y, lockedValue.Width, lockedValue.Height);
            }
            
            // If the scaled rectangle reports NaN, for example after 0/0 when both widths are
            // zero, the original bounds are returned instead.
            return value.IsNan() 
                ? bounds 
                : value;
        }

        /// <summary>
        /// Keeps the shape's size and shifts it by the change in presentation size, according to
        /// FillAnchor. Left and top anchors leave that axis alone, center anchors shift by half the
        /// difference, and right and bottom anchors shift by the full difference.
        /// </summary>
        private RectangleF CalculateFillBounds(Size newSize, Size oldSize, RectangleF bounds)
        {
            RectangleF value = RectangleF.Empty;
            // Differences are whole pixels and may be negative when shrinking. Dividing by 2f
            // keeps half pixels: a width change from 800 to 1001 gives 201, so CenterCenter moves
            // X by 100.5.
            int xDifference = newSize.Width - oldSize.Width;
            int yDifference = newSize.Height - oldSize.Height;
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "CalculateFillBounds(newSize={0}, oldSize={1}, [widthDiff={2}, heightDiff={3}], bounds={4})", newSize, oldSize, xDifference, yDifference, bounds));
            // An anchor value that matches no case falls to the default arm and yields
            // RectangleF.Empty.
            value = FillAnchor switch
            {
                // top-left
                ResizeFillAnchor.TopLeft => bounds,
                // top-center
                ResizeFillAnchor.TopCenter => new RectangleF(new PointF(bounds.X + xDifference / 2f, bounds.Y), bounds.Size),
                // top-right 
                ResizeFillAnchor.TopRight => new RectangleF(new PointF(bounds.X + xDifference, bounds.Y), bounds.Size),
                // center-left
                ResizeFillAnchor.CenterLeft => new RectangleF(new PointF(bounds.X, bounds.Y + yDifference / 2f), bounds.Size),
                // center-center
                ResizeFillAnchor.CenterCenter => new RectangleF(new PointF(bounds.X + xDifference / 2f, bounds.Y + yDifference / 2f), bounds.Size),
                // center-right
                ResizeFillAnchor.CenterRight => new RectangleF(new PointF(bounds.X + xDifference, bounds.Y + yDifference / 2f), bounds.Size),
                // bottom-left
                ResizeFillAnchor.BottomLeft => new RectangleF(new PointF(bounds.X, bounds.Y + yDifference), bounds.Size),
                // bottom-center
                ResizeFillAnchor.BottomCenter => new RectangleF(new PointF(bounds.X + xDifference / 2f, bounds.Y + yDifference), bounds.Size),
                // bottom-right
                ResizeFillAnchor.BottomRight => new RectangleF(new PointF(bounds.X + xDifference, bounds.Y + yDifference), bounds.Size),
                _ => value
            };
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "CalculateFillBounds(newSize={0}, oldSize={1}, [widthDiff={2}, heightDiff={3}], bounds={4}) = {5}", newSize, oldSize, xDifference, yDifference, bounds, value));
            return value.IsNan() 
                ? bounds 
                : value;
        }

        /// <summary>
        /// Moves the shape by minus the crop rectangle's origin and keeps its size. A crop at (50,
        /// 20) turns bounds at (100, 100) into (50, 80). newSize and oldSize are only written to
        /// the log here.
        /// </summary>
        private RectangleF CalculateCropBounds(Size newSize, Size oldSize, RectangleF bounds)
        {
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "CalculateCropBounds(newSize={0}, oldSize={1}, bounds={2}, [CropRectangle={3}])", newSize, oldSize, bounds, CropRectangle));
            RectangleF value = new(
                new PointF(bounds.X - CropRectangle.X, bounds.Y - CropRectangle.Y), bounds.Size
            );
            return value.IsNan()
                ? bounds
                : value;
        }

        /// <summary>
        /// Dispatches on Mode using the sizes stored by the last Update. Any mode other than Scale,
        /// Crop or Fill throws NotSupportedException, and a NaN result falls back to the input
        /// bounds.
        /// </summary>
        public RectangleF CalculateBounds(RectangleF bounds, bool lockAspectRatio)
        {
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "CalculateBounds(CurrentSize={0}, LastSize={1}, bounds={2})", CurrentSize, LastSize, bounds));
            RectangleF value = Mode switch
            {
                ResizeMode.Scale => CalculateScaleBounds(CurrentSize, LastSize, bounds, lockAspectRatio),
                ResizeMode.Crop => CalculateCropBounds(CurrentSize, LastSize, bounds),
                ResizeMode.Fill => CalculateFillBounds(CurrentSize, LastSize, bounds),
                _ => throw new NotSupportedException()
            };
            return value.IsNan() 
                ? bounds 
                : value;
        }

        /// <summary>
        /// All five values are replaced on every call. Passing the sizes in new-then-old order
        /// matters, because scale and fill compute their ratios and differences from CurrentSize
        /// relative to LastSize.
        /// </summary>
        public void Update(ResizeMode mode, ResizeFillAnchor fillAnchor, Rectangle cropRectangle, Size newSize, Size oldSize)
        {
            Mode = mode;
            FillAnchor = fillAnchor;
            CropRectangle = cropRectangle;
            CurrentSize = newSize;
            LastSize = oldSize;
            Version = Version + 1;
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "ResizeCalculator.Update(mode={0}, fillAnchor={1}, cropRectangle={2}, newSize={3}, oldSize={4})", mode, fillAnchor, cropRectangle, newSize, oldSize));
        }

        /// <inheritdoc />
        public IHistoryState Save()
        {
            // Captures this object's serializable state as a history entry, which Restore later
            // reapplies.
            return HistoryState.FromISerializable(this, true, false);
        }

        /// <inheritdoc />
        public void Restore(IHistoryState state)
        {
            // Reloads the saved SerializationInfo into this same instance. The history state is
            // passed as the streaming context's additional data, and the Other flag marks it as
            // something other than file or clone serialization.
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }

        /// <inheritdoc />
        protected override void LegacySetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            base.LegacySetObjectData(info, context);
            // Values are read straight into the model members. LastSize alone uses the Try
            // variant, unlike the other entries, so it can be absent from the stored data.
            Serialization.GetEnumValue(info, SerializationConstants.Mode, Model.Mode);
            Serialization.GetEnumValue(info, SerializationConstants.FillAnchor, Model.FillAnchor);
            Serialization.GetRectangle(info, SerializationConstants.CropRectangle, Model.CropRectangle);
            Serialization.GetSize(info, SerializationConstants.CurrentSize, Model.CurrentSize);
            Serialization.TryGetSize(info, SerializationConstants.LastSize, Model.LastSize);
            Serialization.GetUInt64(info, SerializationConstants.Version, Model.Version);
        }

        /// <summary>
        /// Key strings equal the member names through nameof. Renaming a constant changes the key,
        /// so data saved under the old name would no longer be read.
        /// </summary>
        private static class SerializationConstants
        {
            internal const string Mode = nameof(Mode);
            internal const string FillAnchor = nameof(FillAnchor);
            internal const string CropRectangle = nameof(CropRectangle);
            internal const string CurrentSize = nameof(CurrentSize);
            internal const string LastSize = nameof(LastSize);
            internal const string Version = nameof(Version);
        }

        /// <inheritdoc />
        public object Clone()
        {
            // Fields are copied shallowly, so any reference held in a field, such as a model
            // object, is shared by the original and the clone, and a change made through one shows
            // up in the other.
            return MemberwiseClone();
        }
    }
}
