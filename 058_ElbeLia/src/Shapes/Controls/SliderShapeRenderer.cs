/*
 * Renders a slider shape as a horizontal track band plus a thumb, and lets three handles be
 * dragged: the thumb itself (position), a track-height handle and a thumb-height handle. Both
 * heights are fractions of the bounds height, stored as nullable overrides that fall back first to
 * the stored value on the inherited slider shape's renderer and then to the style painter's
 * default. Position maps the slider shape's Value between StartValue and EndValue onto 0..1 and
 * snaps it to TickFrequency. HandleContains picks a drag flag when the left button is pressed, and
 * SetHandlePos turns the pointer into the matching property. Height changes join an undo grouping
 * that Commit clears, and are copied to each state's default shape; overrides persist through XML,
 * binary serialization and restore points.
 */
using Zaldaren;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Windows.Forms;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;

using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using ElbeLia.Shapes.Controls;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls
{
	[Serializable]
	public sealed class SliderShapeRenderer : DrawingShapeRenderer, ISliderShapeRenderer
	{
		/// <summary>
		/// Bit flags kept in dragState. HandleContains sets all three at once, and its exclusion
		/// checks leave at most one of them set.
		/// </summary>
		const int STATE_DRAGGINGTHUMB = 0x0001;
		const int STATE_DRAGGINGTRACKHEIGHT = 0x0002;
		const int STATE_DRAGGINGTHUMBHEIGHT = 0x0004;

		public const string LocalName = "slider";

		/// <summary>
		/// Null means the track height follows InheritedTrackHeight. A value is a fraction of the
		/// bounds height.
		/// </summary>
		private Single? trackHeight;
		/// <summary>
		/// Passed back to BeginOrAppendToUndoGrouping so that later track-height changes append to
		/// the same grouping until Commit sets it to null.
		/// </summary>
		private IUndoGroup trackheighthistory;
		private int dragState;
		private Single? thumbHeight;
		private IUndoGroup thumbheighthistory;
		/// <summary>
		/// True while a TrackHeight or ThumbHeight setter runs on this instance. A nested
		/// assignment then skips clamping and state propagation.
		/// </summary>
		private Boolean updatingSize;
		/// <summary>
		/// Records whether the left button was down at the previous hit test, so that a drag keeps
		/// its chosen handle.
		/// </summary>
		private Boolean mouseDown;

		Boolean GetDragState(Int32 flag)
		{
			return (this.dragState & flag) != 0;
		}

		void SetDragState(Int32 flag, Boolean value)
		{
			this.dragState = value ? this.dragState | flag : this.dragState & ~flag;
		}

		protected override XName XName
		{
			get { return LocalName; }
		}

		private ISliderPainter StylePainter
		{
			get
			{
				return this.SliderShape.StylePainter;
			}
		}
		
		private Single DefaultTrackHeight
		{
			get { return this.StylePainter.DefaultTrackHeight; }
		}

		private Single DefaultThumbHeight
		{
			get { return this.StylePainter.DefaultThumbHeight; }
		}

		public override void Commit()
		{
			base.Commit();
			this.trackheighthistory = null;
			this.thumbheighthistory = null;
		}

		/// <summary>
		/// Starts from this shape. When it sits on a non-default state slide, the state's owning
		/// shape is used instead. If that shape has states, its default shape is used, falling back
		/// to the shape itself when that is not a slider.
		/// </summary>
		private ISliderShape InheritedSliderShape
		{
			get
			{
				ISliderShape shape = base.Shape as ISliderShape;
				IShapeState shapeState = shape?.Slide as IShapeState;

				if (shapeState != null && !shapeState.IsDefault)
				{
					shape = shapeState.Shape as ISliderShape;
				}

				if (shape != null && shape.HasStates)
				{
					shape = (shape.GetDefaultShape() as ISliderShape) ?? shape;
				}

				return shape;
			}
		}

		private Single InheritedTrackHeight
		{
			get
			{
				// Uses the inherited renderer's own override, or the painter default if that
				// override is null or the renderer is not a SliderShapeRenderer.
				SliderShapeRenderer renderer = this.InheritedSliderShape?.Renderer as SliderShapeRenderer;

				return renderer != null
					? renderer.trackHeight ?? this.DefaultTrackHeight
					: this.DefaultTrackHeight;
			}
		}

		public Single TrackHeightValue
		{
			get { return this.trackHeight ?? this.InheritedTrackHeight; }
			// A value equal to the inherited one is stored as null, so the slider keeps following
			// later changes to the inherited height. With inherited 0.3, setting 0.3 stores null
			// and setting 0.5 stores 0.5.
			set
			{
				if (this.InheritedTrackHeight == value)
				{
					this.trackHeight = default(Single?);
				}
				else
				{
					this.trackHeight = value;
				}
			}
		}

		/// <summary>
		/// The getter caps the value at GetMaxRelativeHeight. The setter clamps the value to 0..1,
		/// then also pushes it to state shapes.
		/// </summary>
		public Single TrackHeight
		{
			get { return GetTrackHeight(this.Bounds); }
			set
			{
				if (this.updatingSize)
				{
					this.SetNewTrackHeight(value, false);
				}
				else
				{
					try
					{
						this.updatingSize = true;

						Single relativeHeight = this.GetMaxRelativeHeight(this.Bounds);
						// For example, 1.4 becomes 1 and -0.2 becomes 0.
						MathEx.Constrain(ref value, 0, relativeHeight);
						this.SetNewTrackHeight(value, true);
					}
					finally
					{
						// Reset in finally so that an exception does not leave later assignments
						// stuck on the unclamped path.
						this.updatingSize = false;
					}
				}
			}
		}

		private void SetNewTrackHeight(Single value, Boolean updateStates)
		{
			// Equal values return early, so no undo grouping is opened and nothing is marked
			// dirty.
			if (this.TrackHeightValue != value)
			{
				this.trackheighthistory = base.BeginOrAppendToUndoGrouping(this.trackheighthistory, Zaldaren.Design.Properties.Resources.ResizeObject, null);
				this.TrackHeightValue = value;
				this.MakeDirty(true);
				
				if(updateStates)
				{
					this.UpdateTrackHeightOnStates(value);
				}
			}
		}

		/// <summary>
		/// The bounds argument only reaches GetMaxRelativeHeight, which ignores it, so the result
		/// is TrackHeightValue capped at 1.
		/// </summary>
		public Single GetTrackHeight(RectangleF bounds)
		{
			Single relativeHeight = this.GetMaxRelativeHeight(bounds);
			return Math.Min(this.TrackHeightValue, relativeHeight);
		}

		private Single InheritedThumbHeight
		{
			get
			{
				// Same fallback chain as InheritedTrackHeight, using the thumb override.
				if (this.InheritedSliderShape != null)
				{
					// The inherited thumb height is read from InheritedSliderShape's renderer, as
					// the track height is.
					SliderShapeRenderer renderer = this.InheritedSliderShape.Renderer as SliderShapeRenderer;

					if (renderer != null)
					{
						return renderer.thumbHeight ?? this.DefaultThumbHeight;
					}
				}

				return this.DefaultThumbHeight;
			}
		}

		private Single ThumbHeightValue
		{
			get { return this.thumbHeight ?? this.InheritedThumbHeight; }
			set
			{
				if (this.InheritedThumbHeight == value)
				{
					this.thumbHeight = default(Single?);
				}
				else
				{
					this.thumbHeight = value;
				}
			}
		}

		public Single ThumbHeight
		{
			get { return GetThumbHeight(this.Bounds); }
			set
			{
				if (this.updatingSize)
				{
					this.SetNewThumbHeight(value, false);
				}
				else
				{
					try
					{
						this.updatingSize = true;

						Single relativeHeight = this.GetMaxRelativeHeight(this.Bounds);
						// The lower limit is 0.02 rather than the track's 0, so the thumb height
						// cannot be set to zero through this setter.
						MathEx.Constrain(ref value, 0.02f, relativeHeight);
						this.SetNewThumbHeight(value, true);
					}
					finally
					{
						this.updatingSize = false;
					}
				}
			}
		}

		private void SetNewThumbHeight(Single value, Boolean updateStates)
		{
			if (this.ThumbHeightValue != value)
			{
				this.thumbheighthistory = base.BeginOrAppendToUndoGrouping(this.thumbheighthistory, Zaldaren.Design.Properties.Resources.ResizeObject, null);
				this.ThumbHeightValue = value;
				this.MakeDirty(true);

				if (updateStates)
				{
					this.UpdateThumbHeightOnStates(value);
				}
			}
		}

		/// <summary>
		/// Acts only when this shape's slide is an IShapeState whose owning shape is a slider with
		/// states. Each state's default shape gets the value through its renderer's ThumbHeight
		/// setter, which clamps it and may propagate again. That recursion stops because equal
		/// values return early.
		/// </summary>
		private void UpdateThumbHeightOnStates(Single value)
		{
			//Are we inside a slider state?
			var shapestate = this.Shape.Slide as IShapeState;

			//get the slider states
			var slidershape = (shapestate?.Shape as ISliderShape);

			if (slidershape != null && slidershape.HasStates == true)
			{
				//Loop over all states and set state thumb height
				foreach (var state in slidershape.States)
				{
					var stateshape = state.DefaultShape as ISliderShape;

					if (stateshape != null)
					{
						var staterenderer = stateshape.Renderer as SliderShapeRenderer;

						if(staterenderer != null)
						{
							staterenderer.ThumbHeight = value;
						}

						//Set state dirty, this is applied
						stateshape.MakeDirty(true);
					}
				}
			}
		}

		/// <summary>
		/// Unlike the thumb version, this assigns TrackHeightValue directly, so state renderers get
		/// no clamping, no undo grouping and no further propagation.
		/// </summary>
		private void UpdateTrackHeightOnStates(Single value)
		{
			//Are we inside a slider state?
			var shapestate = this.Shape.Slide as IShapeState;

			//get the slider states
			var slidershape = (shapestate?.Shape as ISliderShape);

			if (slidershape != null && slidershape.HasStates == true)
			{
				//Loop over all states and set state track height
				foreach (var state in slidershape.States)
				{
					var stateshape = state.DefaultShape as ISliderShape;

					if (stateshape != null)
					{
						var staterenderer = stateshape.Renderer as SliderShapeRenderer;

						if (staterenderer != null)
						{
							staterenderer.TrackHeightValue = value;
						}

						//Set state dirty, this is applied
						stateshape.MakeDirty(true);
					}
				}
			}
		}

		/// <summary>
		/// Returns 1 for any bounds, which makes 1 the upper limit for both heights.
		/// </summary>
		private Single GetMaxRelativeHeight(RectangleF bounds)
		{
			return 1;
		}
		public Single GetThumbHeight(RectangleF bounds)
		{
			var relativeHeight = this.GetMaxRelativeHeight(bounds);
			return Math.Min(this.ThumbHeightValue, relativeHeight);
		}

		public Single Position
		{
			get { return this.GetPosition(this.Bounds); }
			set { this.SetRelativePosition(value); }
		}

		/// <summary>
		/// Caps the result at 1 but not at 0, so a Value below StartValue gives a negative
		/// position.
		/// </summary>
		public Single GetPosition(RectangleF bounds)
		{
			return System.Math.Min(this.GetRelativePosition(), 1f);
		}

		private ISliderShape SliderShape
		{
			// Prefers the default context shape, else this shape. A state shape is swapped for the
			// slider that owns its state slide, so Value, the range and StylePainter come from
			// that owner.
			get
			{
				ISliderShape shape = base.Shape.DefaultContextShape<ISliderShape>() 
					?? base.Shape as ISliderShape;

				if (shape != null && shape.IsStateShape)
				{
					IShapeState shapeState = shape.Slide as IShapeState;

					if(shapeState != null)
					{
						shape = shapeState.Shape as ISliderShape;
					}
				}
	
				return shape;
			}
		}

		private Single GetRelativePosition()
		{
			var slidershape = this.SliderShape;

			// An empty range returns 0 instead of dividing by zero.
			if (slidershape.EndValue == slidershape.StartValue)
			{
				return 0;
			}

			// For example, Start 0, End 200 and Value 50 give 0.25.
			return (slidershape.Value - slidershape.StartValue) / (slidershape.EndValue - slidershape.StartValue);
		}

		private void SetRelativePosition(Single value)
		{
			var slidershape = this.SliderShape;

			// Values above 1 are capped at the end value and negative values at the start value.
			if (value > 1)
			{
				slidershape.Value = slidershape.EndValue;
			}
			else if (value < 0)
			{
				slidershape.Value = slidershape.StartValue;
			}
			else
			{
				value *= (slidershape.EndValue - slidershape.StartValue);
				slidershape.Value = slidershape.StartValue + (Single)System.Math.Round(value / slidershape.TickFrequency) * slidershape.TickFrequency;
			}
		}

		/// <summary>
		/// Centre of the thumb, used as the position handle point.
		/// </summary>
		private PointF GetPositionCore(RectangleF bounds)
		{
			RectangleF thumb = this.GetThumbBounds(bounds);
			return new PointF(thumb.Left + (thumb.Width / 2), thumb.Center().Y);
		}

		/// <summary>
		/// Thumb rectangle at the layer's draw location, used to hit-test the thumb.
		/// </summary>
		private Rectangle PositionRectangle
		{
			get { return Rectangle.Round(this.GetThumbBounds(((ShapeLayer)this.Layer).DrawLocation)); }
		}

		private PointF TrackHeightCore
		{
			get { return this.GetTrackHeightCore(((ShapeLayer)this.Layer).DrawLocation); }
		}

		/// <summary>
		/// Point on the left edge at the top of the track band. With Top 100, Height 40 and track
		/// height 0.5: 100 + 20 - 10 = 110.
		/// </summary>
		private PointF GetTrackHeightCore(RectangleF bounds)
		{
			RectangleF track = bounds;
			return new PointF(track.Left, track.Top + (track.Height / 2) - (track.Height * this.GetTrackHeight(track) / 2));
		}

		public Rectangle TrackHeightRectangle
		{
			get
			{
				Point thco = Point.Round(this.TrackHeightCore);
				// 12×12 hit square centred on the handle point.
				return new Rectangle(thco.X - 6, thco.Y - 6, 12, 12);
			}
		}

		private PointF ThumbHeightCore
		{
			get { return this.GetThumbHeightCore(((ShapeLayer)this.Layer).DrawLocation); }
		}

		/// <summary>
		/// Thumb-height handle at the thumb's centre X, at the top of the band that the thumb
		/// height occupies.
		/// </summary>
		private PointF GetThumbHeightCore(RectangleF bounds)
		{
			var thumb = bounds;
			return new PointF(this.GetPositionCore(thumb).X, thumb.Top + (thumb.Height / 2) - (thumb.Height * this.GetThumbHeight(thumb) / 2));
		}

		public Rectangle ThumbHeightRectangle
		{
			get
			{
				Point thco = Point.Round(this.ThumbHeightCore);
				return new Rectangle(thco.X - 6, thco.Y - 6, 12, 12);
			}
		}

		public override PointF[] GetHandlePoints(RectangleF r)
		{
			// Order matters: index 0 is position, 1 is track height and 2 is thumb height.
			// OnPaintVertexHandles drops index 0.
			return new[] { GetPositionCore(r), GetTrackHeightCore(r), GetThumbHeightCore(r) };
		}

		protected override Boolean HandleContains(Int32 x, Int32 y)
		{
			// While the left button stays down from the previous call, the handle that was already
			// captured keeps the hit, wherever the pointer is.
			if (mouseDown && Control.MouseButtons == MouseButtons.Left)
			{
				return GetDragState(STATE_DRAGGINGTHUMB) || GetDragState(STATE_DRAGGINGTHUMBHEIGHT) || GetDragState(STATE_DRAGGINGTRACKHEIGHT);
			}

			mouseDown = Control.MouseButtons == MouseButtons.Left;

			// Priority runs from track-height handle to thumb-height handle to thumb body, so
			// overlapping areas pick a single handle.
			var thc = this.TrackHeightRectangle.Contains(x, y);

			var tds = this.ThumbHeightRectangle.Contains(x, y) && !thc;

			var cnr = this.PositionRectangle.Contains(x, y) && !thc && !tds;

			// Drag flags change only on a press. Hovering with no button pressed leaves them as
			// they were.
			if (mouseDown)
			{
				this.SetDragState(STATE_DRAGGINGTHUMB, cnr);
				this.SetDragState(STATE_DRAGGINGTRACKHEIGHT, thc);
				this.SetDragState(STATE_DRAGGINGTHUMBHEIGHT, tds);
			}

			return thc || tds || cnr;
		}

		public Boolean IsDraggingThumb
		{
			get
			{
				return GetDragState(STATE_DRAGGINGTHUMB);
			}
		}

		protected override void SetHandlePos(RectangleF r, PointF p)
		{
			if (GetDragState(STATE_DRAGGINGTHUMB))
			{
				// Shrunk track bounds make X map to 0..1. With Left 10, Width 200 and X 60, the
				// position is 0.25.
				var bounds = GetTrackDragBounds(r);

				this.Position = ((p.X - bounds.Left) / bounds.Width);
			}
			if (GetDragState(STATE_DRAGGINGTRACKHEIGHT))
			{
				// This inverts GetTrackHeightCore. With Top 100, Height 40 and Y 110: 1 - 10/20 =
				// 0.5. Values outside 0..1 are clamped by the setter.
				this.TrackHeight = 1 - ((p.Y - r.Top) / (r.Height / 2));
			}
			if (GetDragState(STATE_DRAGGINGTHUMBHEIGHT))
			{
				this.ThumbHeight = 1 - ((p.Y - r.Top) / (r.Height / 2));
			}
		}

		protected override void OnPaintVertexHandles(PaintLayerEventArgs e, PointF[] pts)
		{
			// The thumb itself serves as the position handle, so only the two height handles are
			// painted.
			base.OnPaintVertexHandles(e, pts.Skip(1).ToArray());
		}

		public RectangleF GetTrackRectangle(RectangleF bounds)
		{
			// The band's height is TrackHeight times the bounds height, at least 1, and it is
			// centred vertically.
			bounds = ImagingHelper.NormalizeRectangle(bounds);
			var freebounds = Math.Max(1, this.TrackHeight * bounds.Height);

			return new RectangleF(bounds.Left,
				bounds.Top + (bounds.Height - freebounds) / 2,
				bounds.Width,
				freebounds);
		}

		public RectangleF GetTrackDragBounds(RectangleF bounds)
		{
			// Narrowed by half a thumb on each side, so positions 0 and 1 put the thumb flush with
			// the track ends.
			var thumbsize = GetThumbSize(bounds);

			var trackbounds = GetTrackRectangle(bounds);

			//Make smaller by the right and left side of thumbsize
			//Nulls the thumbwidth left and right position on track
			trackbounds.Inflate(-(thumbsize.Width / 2), 0);

			return trackbounds;
		}

        public override void OnPaintAppearance(PaintLayerEventArgs e)
		{
			// A state passed in e.Tag takes precedence over this shape's slide, and the state's
			// default shape supplies the painter and appearances.
			IShapeState shapeState = (e.Tag as IShapeState) 
				??  this.Shape.Slide as IShapeState;

			ISliderShape shape = (shapeState != null 
				? shapeState.DefaultShape 
				: this.Shape) as ISliderShape;

			// During the drawing process, when neither selected nor scrubbing, only the track is
			// painted. Every other pass paints the thumb and rebuilds the stored path.
			if(e.Contains(PaintState.DrawingProcess) 
				&& !e.Contains(PaintState.Selected)
				&& !e.Contains(PaintState.Scrubbing))
			{
				shape.StylePainter.PaintTrack(e, shape.TrackAppearance, Rectangle.Round(this.GetTrackRectangle(e.Bounds)));
			}
			else 
			{
				IAppearance appearance = shape.GetAppearanceFromPaintState(e.PaintState);
			
				// An appearance carried by a metafile state overrides the paint-state appearance.
				MetafileState mf = e.Tag as MetafileState;

				if (mf != null)
				{
					appearance = mf.Appearance;
				}

				var bounds = Rectangle.Round(this.GetThumbBounds(e.Bounds));

				shape.StylePainter.PaintThumb(e, appearance, bounds);

				var path = new GraphicsPath();
				this.AddToPath(path, bounds);
				this.TransformPath(path, bounds);

				this.SetPath(path);
			}
		}

		/// <summary>
		/// For a non-tiled picture fill, the height is first scaled by the thumb fraction and then
		/// grown to fit the image bounds. Otherwise the style painter sizes the thumb.
		/// </summary>
		private SizeF GetThumbSize(RectangleF bounds)
		{
			var normal = ImagingHelper.NormalizeRectangle(bounds);

			//Do not allow 0 or negative values
			if (normal.Width <= 0 || normal.Height <= 0)
			{
				return SizeF.Empty;
			}

			//Special case
			if(this.Shape.Appearance.FillType == FillType.Picture && !this.Shape.Appearance.PictureFill.Tile)
			{
				normal.Height *= this.GetThumbHeight(normal);
				return DrawingHelper.GrowRectangleToFit(normal, this.Shape.Appearance.PictureFill.ImageBounds).Size;

			}

			return this.StylePainter.GetThumbSize(normal.Height, this.GetThumbHeight(bounds));
		}

		/// <summary>
		/// Example: bounds 0,0,200,40, thumb 20×20 and position 0.5. The inset leaves x 10, width
		/// 180, so pos is 90 and the thumb is 90,10,20,20, centred at X 100.
		/// </summary>
		public RectangleF GetThumbBounds(RectangleF bounds)
		{
			var normal = ImagingHelper.NormalizeRectangle(bounds);

			//Do not allow 0 or negative values
			if (normal.Width <= 0 || normal.Height <= 0)
			{
				return RectangleF.Empty;
			}

			var dim = this.GetThumbSize(bounds);

			//Make smaller by the right and left side of thumbsize 
			//Nulls the thumbwidth left and right position on track
			normal.Inflate(-(dim.Width / 2), 0); 

			//Get position of thumb on track
			var pos = (normal.Width) * this.GetPosition(bounds);

			//Position on track is from left position plus width
			return new RectangleF(normal.Left + (pos - dim.Width / 2), normal.Top + ((normal.Height - dim.Height) / 2), dim.Width, dim.Height);
		}
		
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
		{
			var normal = ImagingHelper.NormalizeRectangle(bounds);

			//Do not allow 0 or negative values
			if (normal.Width <= 0 || normal.Height <= 0)
			{
				return;
			}

			// Adds an ellipse for the thumb whatever the fill type, plus the track band.
			path.AddEllipse(this.GetThumbBounds(bounds));
			path.AddRectangle(this.GetTrackRectangle(bounds));
		}

		protected override void GetVectorData(VectorDataArgs e)
		{
			// Rounded before the check, so only exact zero sizes stop here.
			var bounds = Rectangle.Round(ImagingHelper.NormalizeRectangle(e.Bounds));

			//Do not allow 0 or negative values
			if (bounds.Width == 0 || bounds.Height == 0)
			{
				return;
			}

			var appearance = this.Shape.GetAppearanceFromPaintState(e.PaintState);

			//If matafile state is not null then appearance is already given correctly
			var mf = e.MetafileState;

			if (mf != null)
			{
				appearance = mf.Appearance;
			}

			//Get thumb bounds
			var thumb = this.GetThumbBounds(bounds);

			//translate to 0,0
			thumb.X = 0;
			thumb.Y = 0;

			// Only thumb vector data is produced here; the track is not added.
			this.StylePainter.AddThumbVectorData(e.VectorData, Rectangle.Round(thumb), appearance, ((bwDisplayObject)e.StageObject).DrawingTheme);
		}

		/// <summary>
		/// Convert the QuickStyleAdapter to one of the valid Slider Style enums
		/// </summary>
		public static SliderStyle QuickStyleToSliderStyle(IQuickStyle quickStyle)
		{
			// Each style's nine quick-style GUIDs map to that style. Any other GUID falls back to
			// Style1.
			if (quickStyle.Guid == QuickStyles.SliderStyle1Dark1
				|| quickStyle.Guid == QuickStyles.SliderStyle1Light1
				|| quickStyle.Guid == QuickStyles.SliderStyle1Accent1
				|| quickStyle.Guid == QuickStyles.SliderStyle1Accent2
				|| quickStyle.Guid == QuickStyles.SliderStyle1Accent3
				|| quickStyle.Guid == QuickStyles.SliderStyle1Accent4
				|| quickStyle.Guid == QuickStyles.SliderStyle1Accent5
				|| quickStyle.Guid == QuickStyles.SliderStyle1Accent6
				|| quickStyle.Guid == QuickStyles.SliderStyle1Custom1)
			{
				return SliderStyle.Style1;
			}
			if (quickStyle.Guid == QuickStyles.SliderStyle2Dark1
				|| quickStyle.Guid == QuickStyles.SliderStyle2Light1
				|| quickStyle.Guid == QuickStyles.SliderStyle2Accent1
				|| quickStyle.Guid == QuickStyles.SliderStyle2Accent2
				|| quickStyle.Guid == QuickStyles.SliderStyle2Accent3
				|| quickStyle.Guid == QuickStyles.SliderStyle2Accent4
				|| quickStyle.Guid == QuickStyles.SliderStyle2Accent5
				|| quickStyle.Guid == QuickStyles.SliderStyle2Accent6
				|| quickStyle.Guid == QuickStyles.SliderStyle2Custom1)
			{
				return SliderStyle.Style2;
			}
			if (quickStyle.Guid == QuickStyles.SliderStyle3Dark1
				|| quickStyle.Guid == QuickStyles.SliderStyle3Light1
				|| quickStyle.Guid == QuickStyles.SliderStyle3Accent1
				|| quickStyle.Guid == QuickStyles.SliderStyle3Accent2
				|| quickStyle.Guid == QuickStyles.SliderStyle3Accent3
				|| quickStyle.Guid == QuickStyles.SliderStyle3Accent4
				|| quickStyle.Guid == QuickStyles.SliderStyle3Accent5
				|| quickStyle.Guid == QuickStyles.SliderStyle3Accent6
				|| quickStyle.Guid == QuickStyles.SliderStyle3Custom1)
			{
				return SliderStyle.Style3;
			}

			return SliderStyle.Style1;
		}

		#region Constructors
		public SliderShapeRenderer(IShape shape) : base(shape)
		{
		}

		/// <summary>
		/// Copies only the height overrides. Undo groupings, drag flags and mouse state start
		/// fresh.
		/// </summary>
		public SliderShapeRenderer(SliderShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
		{
			this.trackHeight = other.trackHeight;
			this.thumbHeight = other.thumbHeight;
		}

		public SliderShapeRenderer(XElement xelement, IXContext context)
			: base(xelement, context)
		{
		}

		public override XElement CreateXElement(IXWriter writer)
		{
			XElement xelement = base.CreateXElement(writer);

			// XElement.Add skips null content, so inherited heights write no attribute.
			xelement.Add(
				this.trackHeight.HasValue ? new XAttribute("trackH", this.trackHeight) : null,
				this.thumbHeight.HasValue ? new XAttribute("thumbH", this.thumbHeight) : null
				);

			return xelement;
		}

		public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);

			// A missing attribute converts to null, restoring the inherited behaviour.
			this.trackHeight = (Single?)xelement.Attribute("trackH");
			this.thumbHeight = (Single?)xelement.Attribute("thumbH");
		}

		private SliderShapeRenderer(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("trackHeight", this.trackHeight);
			info.AddValue("thumbHeight", this.thumbHeight);
		}

		protected override ShapeRendererRestoreState GetRestoreState()
		{
			return new SliderShapeRendererRestoreState();
		}

		protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
		{
			base.SaveRestorePoint(rstate);

			var state = rstate as SliderShapeRendererRestoreState;

			if (state != null)
			{
				state.TrackHeight = this.trackHeight;
				state.ThumbHeight = this.thumbHeight;
			}
		}

		protected override void OnRestored(ShapeRendererRestoreState rstate)
		{
			base.OnRestored(rstate);

			var state = rstate as SliderShapeRendererRestoreState;

			if (state != null)
			{
				// Marks the shape dirty only when the saved overrides differ from the current
				// ones.
				if (state.TrackHeight != this.trackHeight
					|| state.ThumbHeight != this.thumbHeight)
				{
					this.MakeDirty(true);
				}
			}
		}

		
		public override void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.SetObjectData(info, context);

			this.trackHeight = (Single?)info.GetValue("trackHeight", typeof(Single?));
			this.thumbHeight = (Single?)info.GetValue("thumbHeight", typeof(Single?));
		}

		/// <summary>
		/// Holds the nullable overrides, so a restore point keeps the difference between an
		/// inherited height and an explicit one.
		/// </summary>
		private sealed class SliderShapeRendererRestoreState : ShapeRendererRestoreState
		{
			public Single? TrackHeight { get; set; }
			public Single? ThumbHeight { get; set; }
		}
		#endregion
	}
}
