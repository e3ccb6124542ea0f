/*
 * Builds the outline of block arrows from two relative values kept in the model, HeadWidth and
 * TailHeight, and lets the user change them by dragging two handles. A relative head width becomes
 * pixels through GetRelativeDimension, and a relative tail height is a fraction of the bounds
 * height. The geometry methods are virtual, so subclasses only replace handle placement, drag
 * inversion and the polygon. HandleContains picks which value SetHandlePos changes during a drag,
 * and the property setters clamp the value and register an undo step. While VertexSet is false,
 * both getters read the placeholder renderer's model instead of this one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public abstract class ArrowBaseShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IArrowBaseShapeRenderer
		where TModel : ArrowBaseShapeRendererModel, new() 
	{

		#region ClassScope

		private new sealed class ArrowBaseShapeRendererRestoreState : ShapeRenderer<TModel>.ShapeRendererRestoreState
		{
			/// <summary>
			/// Snapshot of the model's head width and tail height, written by SaveRestorePoint and
			/// compared in OnRestored.
			/// </summary>
			public float HeadWidth { get; set; }
			public float TailHeight { get; set; }
		} // class ArrowBaseShapeRendererRestoreState

		private static class SerializationConstants
		{
			#region Constants

			/// <summary>
			/// Keys read only by LegacySetObjectData.
			/// </summary>
			public const string HeadWidth = "headwidth";
			public const string TailHeight = "tailheight";
			#endregion Constants
		} // class SerializationConstants

		#endregion ClassScope

		protected const int STATE_DRAGGINGHEADWIDTH=1;
		protected const int STATE_DRAGGINGTAILHEIGHT=2;
		private IUndoGroup headWidthHistory = null;
		private IUndoGroup tailHeightHistory = null;

		public override void Commit()
		{
			// base.Commit runs first, and then both group fields are cleared so BeginUndoGrouping
			// gets a null reference again on the next change.
			base.Commit();

			// Reset history for next session
			this.headWidthHistory = null;
			this.tailHeightHistory = null;
		}

		public float HeadWidth
		{
			get { return this.GetHeadWidth(this.Bounds); }
			set
			{
				// The cap depends on the current bounds, so the same relative value may be kept or
				// clipped depending on the shape's proportions.
				float max = this.GetMaximumRelativeHeadWidth(this.Bounds);

				MathEx.Constrain(ref value, 0.0f, max);

				// The comparison is with Model.HeadWidth itself, not the getter that may read the
				// placeholder, so no undo step is registered when the clamped value equals what is
				// stored.
				if (!FloatingPointHelper.Equal((float)this.Model.HeadWidth, value))
				{
					// The group field lives until Commit clears it, so every set before the next
					// Commit passes the same reference. With no UndoManager the using statement
					// receives null and there is no grouping.
					using (this.UndoManager?.BeginUndoGrouping(ref this.headWidthHistory, Properties.Resources.ResizeObject))
					{
						// The (value, true) pair has the (value, locked) shape that UndoHeadWidth
						// writes and GetAppearanceData reads, with true going to VertexSet.
						UndoExtensions.RegisterUndo(this, this.UndoHeadWidth, this.GetAppearanceData, (value, true), "HeadWidth");
				}
				}
			}
		}

		protected virtual float GetMaximumRelativeHeadWidth(RectangleF bounds)
		{
			// When the bounds are wider than tall, the pixel unit is the height, so width/height
			// units span the full width; otherwise the unit is the width and 1 already spans it.
			// Example: 200 by 50 bounds give a cap of 4, and 4 × 50 = 200 pixels.
			var r = ImagingHelper.NormalizeRectangle(bounds);

			if (r.Width > r.Height)
			{
				return (r.Width / r.Height);
			}
			
			return 1.0f;
		}

		public float GetHeadWidth(RectangleF bounds)
		{
			float max = this.GetMaximumRelativeHeadWidth(bounds);

			var hw = this.Model.HeadWidth;
			// Until a vertex is set on this renderer, the placeholder's model supplies the value,
			// if it is an ArrowBaseShapeRendererModel.
			if (!this.VertexSet)
			{
				var provider = this.PlaceholderRenderer as IModelElementProvider;
				if (null != provider)
				{
					var model = provider.Model as ArrowBaseShapeRendererModel;
					if (null != model)
					{
						hw = model.HeadWidth;
					}
				}
			}

			// Only the upper cap is applied here; the setter keeps stored values at or above zero.
			return Math.Min((float)hw, max);
		}

		public float TailHeight
		{
			get { return this.GetTailHeight(this.Bounds); }
			set
			{
				// Same pattern as HeadWidth, with its own undo group field and appearance getter.
				float max = this.GetMaxRelativeTailHeight(this.Bounds);

				MathEx.Constrain(ref value, 0.0f, max);

				if (!FloatingPointHelper.Equal((float)this.Model.TailHeight, value))
				{
					using (this.UndoManager?.BeginUndoGrouping(ref this.tailHeightHistory, Properties.Resources.ResizeObject))
					{
						UndoExtensions.RegisterUndo(this, this.UndoTailHeight, this.GetTailHeightAppearanceData, (value, true), "TailHeight");
				}
				}
			}
		}

		protected virtual float GetMaxRelativeTailHeight(RectangleF bounds)
		{
			// A tail height of 1 makes the shaft as tall as the bounds.
			return 1.0f;
		}

		public float GetTailHeight(RectangleF bounds)
		{
			float max = this.GetMaxRelativeTailHeight(bounds);

			var th = this.Model.TailHeight;
			if (!this.VertexSet)
			{
				var provider = this.PlaceholderRenderer as IModelElementProvider;
				if (null != provider)
				{
					var model = provider.Model as ArrowBaseShapeRendererModel;
					if (null != model)
					{
						th = model.TailHeight;
					}
				}
			}

			return Math.Min((float)th, max);
		}

		private PointF HeadWidthCore => this.GetHeadWidthCore(this.Layer.DrawLocation);

		protected virtual float GetHeadWidthInPixels(RectangleF bounds)
		{
			// The relative value times the shorter side, so 1 equals the shorter side in pixels.
			// The sign comes from GetFlippedRelativeDimension.
			return (this.GetRelativeDimension(bounds) * this.GetHeadWidth(bounds));
		}

		protected virtual PointF GetHeadWidthCore(RectangleF bounds)
		{
			var r = bounds;
			var hw = this.GetHeadWidthInPixels(bounds);

			// The handle sits on the top edge where the head begins. Example: right 200 with a
			// 50-pixel head gives x 150.
			return new PointF(r.Right - hw, r.Top);
		}

		protected virtual float GetRelativeDimension(RectangleF bounds)
		{
			var r = ImagingHelper.NormalizeRectangle(bounds);
			// For 200 by 50 bounds the unit is 50 pixels.
			float dim = Math.Min(r.Width ,r.Height);

			// Flip as needed
			dim = this.GetFlippedRelativeDimension(dim, bounds);

			return dim;
		}

		/// <summary>
		/// If necessary, flips the relative dimension based on the bounds.
		/// </summary>
		/// <param name="relativeDimension">The relative dimension.</param>
		/// <param name="bounds">The bounds.</param>
		/// <returns>
		/// Returns the flipped version of the dimension.
		/// </returns>
		protected virtual float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
		{
			var dim = relativeDimension;
			// A negative width makes the unit negative, which flips the sign of pixel head widths
			// and of the values SetHandlePos gets by dividing by it.
			if (bounds.Width < 0.0f) { dim *= -1.0f; }

			return dim;
		}

		protected Rectangle HeadWidthRectangle
		{
			get
			{
				// Uses Layer.DrawLocation, while GetHandlePoints works on the rectangle its caller
				// passes.
				var hw = this.HeadWidthCore;

				var p = Point.Round(hw);

				// A 12 by 12 hit box centred on the rounded handle point.
				return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
			}
		}

		private PointF TailHeightCore => this.GetTailHeightCore(this.Layer.DrawLocation);

		protected virtual PointF GetTailHeightCore(RectangleF bounds)
		{
			var r = bounds;

			// A point on the left edge at the top of the shaft. Example: height 100 and tail
			// height 0.5 give y = top + 50 − 25 = top + 25.
			return new PointF(r.Left, r.Top + r.Height / 2.0f - r.Height * this.GetTailHeight(r) / 2.0f);
		}

		protected Rectangle TailHeightRectangle
		{
			get
			{
				var th = this.TailHeightCore;

				var p = Point.Round(th);

				return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
			}
		}

		public override PointF[] GetHandlePoints(RectangleF r)
		{

			// The head-width handle comes first and the tail-height handle second.
			var hw = this.GetHeadWidthCore(r);
			var th = this.GetTailHeightCore(r);

			return new PointF[]
			{
				hw,
				th
			};
		}

		protected override bool HandleContains(int x, int y)
		{
			var hw = this.HeadWidthRectangle.Contains(x, y);
			var th = this.TailHeightRectangle.Contains(x, y);

			if (hw || th)
			{
				// The drag states change only during a vertex drag. Both flags are assigned, so a
				// flag left over from an earlier drag is cleared, and a point inside both boxes
				// sets both.
				if (this.IsDraggingVertex)
				{
					this.SetState(STATE_DRAGGINGHEADWIDTH, hw);
					this.SetState(STATE_DRAGGINGTAILHEIGHT, th);
				}

				return true;
			}

			return false;
		}

		protected override void SetHandlePos(RectangleF r, PointF p)
		{
			if (this.GetState(STATE_DRAGGINGHEADWIDTH))
			{
				// Inverse of GetHeadWidthCore: the distance from the right edge to the pointer, in
				// relative units. The setter then clamps it.
				this.HeadWidth = (r.Right - p.X) / this.GetRelativeDimension(r);
			}

			if (this.GetState(STATE_DRAGGINGTAILHEIGHT))
			{
				// Inverse of GetTailHeightCore. Example: height 100 with the pointer at top + 25
				// gives 1 − 25 / 50 = 0.5. A pointer below the middle gives a negative value,
				// which the setter clamps to 0.
				this.TailHeight = 1.0f - (p.Y - r.Top) / (r.Height / 2.0f);
			}
		}

		protected virtual void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
		{
			// Here th is the shaft thickness in pixels and mid is the gap above the shaft.
			// Example: bounds 0,0,200,100 with hw 50 and th 40 give mid 30 and the points
			// (200,50), (150,0), (150,30), (0,30), (0,70), (150,70), (150,100).
			var mid = (r.Height - th) / 2.0f;
			path.AddPolygon(new[]
			{
				new PointF(r.Right, r.Top + r.Height / 2.0f),
				new PointF(r.Right - hw, r.Top),
				new PointF(r.Right - hw, r.Top + mid),
				new PointF(r.Left, r.Top + mid),
				new PointF(r.Left, r.Bottom - mid),
				new PointF(r.Right - hw, r.Bottom - mid),
				new PointF(r.Right - hw, r.Bottom)
			});
		}

		public override void AddToPath(GraphicsPath path, RectangleF bounds)
		{
			var r = ImagingHelper.NormalizeRectangle(bounds);

			var th = this.GetTailHeight(r);
			var hw = this.GetHeadWidthInPixels(r);

			// Converts the relative tail height to pixels of height before AddPolygon.
			var y = (r.Height * th);

			this.AddPolygon(path, r, hw, y);

			// Warp receives both the original bounds and the normalized rectangle the geometry was
			// built on.
			this.Warp(path, bounds, r);
		}


		public override void OnPaintAppearance(PaintLayerEventArgs e)
		{
			var path = new GraphicsPath();
			this.AddToPath(path, e.Bounds);

			var r = ImagingHelper.NormalizeRectangle(e.Bounds);

			this.FillAndOutlinePath(e, path, r);
			// TransformPath runs after the fill and outline, so any change it makes to path
			// reaches only what SetPath stores, not what was painted.
			this.TransformPath(path, e.Bounds);
			
			this.SetPath(path);
		}

		protected ArrowBaseShapeRenderer(IShape shape, TModel model) : base(shape, model) { }
		protected ArrowBaseShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }

		protected override ShapeRendererRestoreState GetRestoreState()
		{
			// Returns the arrow subtype so the casts in SaveRestorePoint and OnRestored succeed.
			return new ArrowBaseShapeRendererRestoreState();
		}


		protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
		{
			base.SaveRestorePoint(rstate);

			var state = rstate as ArrowBaseShapeRendererRestoreState;
			if (null != state)
			{
				// Stores the raw model values, not the capped, placeholder-aware getter values.
				state.HeadWidth = (float)this.Model.HeadWidth;
				state.TailHeight = (float)this.Model.TailHeight;
			}
		}

		protected override void OnRestored(ShapeRendererRestoreState rstate)
		{
			base.OnRestored(rstate);

			var state = rstate as ArrowBaseShapeRendererRestoreState;
			if (null != state)
			{
				// The renderer is marked dirty only if the head width or tail height differs from
				// the snapshot.
				if (!FloatingPointHelper.Equal(state.HeadWidth, (float)this.Model.HeadWidth) ||
					!FloatingPointHelper.Equal(state.TailHeight, (float)this.Model.TailHeight))
				{
					this.MakeDirty();
				}
			}
		}

		#region Serialization

		protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			// The base handles its own keys first. Each entry matches at most one key here, and
			// false leaves an unknown key unhandled.
			if (base.LegacySetObjectData(entry, c, context)) { return true; }

			float hw = 0.0f;
			if (Serialization.GetSingle(entry, c, SerializationConstants.HeadWidth, ref hw))
			{
				this.Model.HeadWidth = hw;
				return true;
			}

			float th = 0.0f;
			if (Serialization.GetSingle(entry, c, SerializationConstants.TailHeight, ref th))
			{
				this.Model.TailHeight = th;
				return true;
			}

			return false;
		}

		#endregion Serialization

		private void UndoHeadWidth((float value, bool locked) oldValue)
		{
			this.Model.HeadWidth = oldValue.value;
			// VertexSet is restored as well, so an undo can return the shape to reading the
			// placeholder's value.
			this.Model.VertexSet = oldValue.locked;

			this.MakeDirty();
		}

		private (float, bool) GetAppearanceData()
			=> (this.Model.HeadWidth.Value, this.Model.VertexSet.Value);

		private void UndoTailHeight((float value, bool locked) oldValue)
		{
			this.Model.TailHeight = oldValue.value;
			this.Model.VertexSet = oldValue.locked;

			this.MakeDirty();
		}

		private (float, bool) GetTailHeightAppearanceData()
			=> (this.Model.TailHeight.Value, this.Model.VertexSet.Value);
	} // ArrowBaseShapeRenderer
} // Zaldaren.Design.DataModel.Renderers.Shapes.Simple
