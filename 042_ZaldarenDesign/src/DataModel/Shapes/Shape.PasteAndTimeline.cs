/*
 * Pastes a shape onto a destination slide and keeps its layout, timing, serialization copies,
 * stacking order and appearance defaults consistent with where it sits. Paste drives the flow: it
 * reformats the shape for the destination theme, gives it a new Guid and new trigger ids, computes
 * the target rectangle, rebuilds its layer, adds it to the slide's Shapes, and then fits its
 * timing and index to the destination. The ShapePasteEventArgs instance is shared state across a
 * multi-shape paste, because the first snapped shape stores its grid offset there and later shapes
 * reuse it. The rest of the file keeps ZOrder, Index and LayerIndex in step with the slide's shape
 * list, walks parent chains for layout and time management, and chooses which model, renderer and
 * appearance travel through serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Media.TextFormatting;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.ComponentModel;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Model;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Diagnostics;
using Zaldaren.Model.Text;
using Zaldaren.Design;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Timeline;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.DataModel;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Text;
using Microsoft.Extensions.Logging;
using RepaintView = Zaldaren.Design.Shapes.Visual.RepaintView;
using TimelineModel = Zaldaren.Timeline.Interfaces.Model;
using ShapeModel = Zaldaren.DataModel.Design.Shapes.ShapeModel;

namespace Zaldaren.Design.DataModel.Shapes
{
	public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape, IAppearanceCallback, TimelineModel.ITime where TModel : ShapeModel, new()
	{
		protected Zaldaren.Utility.SimpleReferenceCounter grouprefcounter = new Zaldaren.Utility.SimpleReferenceCounter();

		/// <summary>
		/// Guards the replacement of Layer during Paste, so the new layer is assigned under a
		/// single lock.
		/// </summary>
		private object layerLock = new object();

		private RectangleF renderrect = RectangleF.Empty;

		/// <summary>
		/// Initializes a new copy of Shape class with the given model
		/// </summary>
		/// <param name="model"></param>
		protected Shape(TModel model) : base(model)
		{
		}

		/// <summary>
		/// Contructor for deserialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected Shape(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Calculate the location for shape pasting. The recorded location is scaled to the slide size and moved to the slide location,
		/// then shifted by the offset recorded in the argument, or snapped to the grid if no offset has been recorded yet.
		/// If the formatting is PasteFomatting.SizeOnly the offset and grid are not applied.
		/// </summary>
		/// <param name="e"></param>
		protected virtual RectangleF CalculatePasteLocation(ShapePasteEventArgs e)
		{
            // Starts from the shape's current rectangle, which is expressed in the coordinates of
            // the slide it was copied from.
            var result = Location;

            // When no source slide size was recorded, the rectangle is used unscaled. Otherwise
            // each axis is scaled by destination over source. For example, a source slide of
            // 720x540 and a destination of 1440x1080 give a scale of 2, so (10,20,100,50) becomes
            // (20,40,200,100).
            if (!e.DesignedSlideSize.IsEmpty)
            {
                var slideSize = DesignedSlideSize;
                var scale = new SizeF((float)slideSize.Width / e.DesignedSlideSize.Width, (float)slideSize.Height / e.DesignedSlideSize.Height);
                result = new RectangleF(result.Left * scale.Width, result.Top * scale.Height, result.Width * scale.Width, result.Height * scale.Height);
            }

			// The slide location is added before the SizeOnly return, so even a size-only paste
			// lands relative to the destination slide.
			result.Offset(e.SlideLocation);

			if (e.PasteFormatting == PasteFormatting.SizeOnly)
			{
				// the design requested not to change the shape's location;
				return result;
			}

            // The offset lives on the shared argument. The first shape that snaps stores its
            // shift, and every later shape pasted with the same argument takes the else branch and
            // moves by that shift. For example, if (13,7) snaps to (10,10), the stored offset is
            // (-3,3), and a later shape at (50,40) lands at (47,43), so the group keeps its
            // relative layout. When nothing is stored and snapping is off, the rectangle is
            // returned unshifted.
            if (e.Offset.IsEmpty)
            {
                if (e.SnapToGrid)
                {
                    RectangleF location = PasteLocation(e.Slide, result);
                    // align everyone with the first location
                    e.Offset = new PointF(location.Location.X - result.Location.X, location.Location.Y - result.Location.Y);
                    // set result to snapped to grid
                    result = location;
                }
            }
            else
				// Shift the shape by the argument's offset.
            {
                result.Offset(e.Offset);
            }

			return result;
		}

		/// <summary>
		/// Set the location of the shape to the new location.  Can be overridden by derived classes.
		/// </summary>
		/// <param name="newLocation"></param>
		protected virtual void SetPasteLocation(RectangleF newLocation)
		{
			// Set the new location
			this.Location = newLocation;
		}

		/// <summary>
		/// Perform the paste operation.  This method is designed for pasting shapes from one slide to another.  It does not
		/// support pasting a group (including the members).  In particular, the paste operation is not transaction-safe.
		/// </summary>
		/// <param name="e">The event argument that contains all paste options that the final implementation might use</param>
		public virtual void Paste(ShapePasteEventArgs e)
        {
	        // Formatting is applied first, using the destination slide's theme, so that later
	        // steps see the reformatted shape.
	        PasteWithFormatting(e.PasteFormatting, e.Slide.DrawingTheme);

			ISlideBase slide = e.Slide;

			// Dial settings that cannot be carried to the destination are dropped: the dial type
			// is cleared and the remaining dial data is reset to defaults.
			if (!DialConversionRules.CanPasteDialData(new DialConvertibleShapeWrapper(this), slide))
			{
				DialData.DialType = DialType.None;

				DialData.ResetToDefaults();

			}

			Guid = Guid.NewGuid(); // change guid so that undo will undo this shape, but not what it replaces.
			// Re-pastes every trigger with no exclusions. This renumbers trigger Guids and
			// retargets any text-box hyperlinks to them.
			PasteTriggers(null);

			Model.Id = 0;

			// Computed before the shape is added to the slide, and before SetPasteLocation applies
			// it. This call may also store the shared snap offset on e.
			var pasteLocation = CalculatePasteLocation(e);

			// A new layer is built against the destination slide's layer collection, so the shape
			// does not keep the source slide's layer.
			if (HasLayer)
			{
                lock (layerLock)
				    Layer = CreateShapeLayer(slide.Shapes.Layers, this);
			}

            // We won't modify the current time if the pasting action due to the times duplicating.
            if (!e.IsDuplicateTimeManagerOperation)
            {
			    // The slide is cast to ITime here. AdjustTimingForPasteDestination calls
			    // BeginTimingUpdate on it directly, so it needs a slide that implements ITime.
			    AdjustTimingForPasteDestination(slide as TimelineModel.ITime, e);
			    slide.Shapes.Add(this);
			    InitializeIndex(e.HighestLevelSelectedShape);
            }
            else
            {
                slide.Shapes.Add(this);
            }

			// The location is set only after the shape belongs to the slide, and then selection,
			// states and children are pasted in that order.
			SetPasteLocation(pasteLocation);
			Select(ShapeSelectionReason.Pasted);
			States.Paste(e);
			Children.Paste();
		}

        /// <summary>
        /// Performs a Timing Update to adjust the new shape's timings to fit its new destination - based on various factors
        /// </summary>
        /// <param name="pasteDestination">The new slide which this shape is pasting into.</param>
        /// <param name="e">The paste arguments - containing the paste options which have been selected by the user.</param>
        private void AdjustTimingForPasteDestination(TimelineModel.ITime pasteDestination, ShapePasteEventArgs e)
        {
            // The slide's Shapes collection and the destination's timing properties are recorded
            // in one undo group, so undo reverts the timing change together with the insertion.
            using (var undoGroup = UndoManager.BeginUndoGrouping("AdjustTimingForPasteDestination", null))
            {
                undoGroup.Add(e.Slide.Shapes);
                // Every exit, including the AlwaysShow early return, passes through the finally
                // block. That block closes the timing update and applies the keep-animations and
                // keep-triggers options.
                var refreshReason = pasteDestination.BeginTimingUpdate("Paste Shape", true);
                try
                {
                    undoGroup.Add(pasteDestination?.TimingProperties);

                    // An always-shown shape is stretched to the whole destination length, and its
                    // start time is left as it was.
                    if (AlwaysShow)
                    {
                        this.Duration = pasteDestination.TotalDuration;
                        return;
                    }

                    // Without KeepSourceStartTime, the shape starts at the destination's current
                    // time.
                    var startTimeToUse = (e.PasteSpecialOptions?.KeepSourceStartTime ?? false)
                        ? this.StartTime
                        : pasteDestination.Service.CurrentTime;

                    // The duration is clipped unless the source duration is explicitly kept and
                    // the shape does not ShowUntilEnd. For example, with a total of 10, a start of
                    // 8 and a duration of 5, the duration becomes 2. With a start of 9.5 and a
                    // MinDuration of 1, it becomes 1 and still runs past the end. No clipping
                    // happens when the layer context cannot resize.
                    if (e.PasteSpecialOptions?.KeepSourceDuration != true
                        || this.ShowUntilEnd)
                    {
                        // if the item would overlap the slide, but the slide time plane isn't full
                        if (startTimeToUse + this.Duration > pasteDestination.TotalDuration
                            && this.TimeLayerContext.CanResize)
                        {
                            // shorten the duration of this item.
                            this.Duration = Math.Max(pasteDestination.TotalDuration - startTimeToUse,
                                this.TimeLayerContext.MinDuration);
                        }
                    }

                    // finally set the start time.
                    this.StartTime = startTimeToUse;
                }
                finally
                {
                    pasteDestination.EndTimingUpdate(refreshReason, true, true);
                    // When no paste-special options were given, animations and triggers are kept.
                    // Otherwise each one is dropped unless its keep flag is set.
                    if (e.PasteSpecialOptions != null)
                    {
                        if (!e.PasteSpecialOptions.KeepSourceAnimations)
                            this.animations = null;
                        if (!e.PasteSpecialOptions.KeepSourceTriggers)
                            this.Triggers?.Clear();
                    }
                }
            }
        }

		/// <summary>
		/// A null selection leaves the index untouched. Otherwise the shape goes one above the
		/// selected shape's top-level ancestor, or above the shape itself when it has no parent.
		/// For example, a selected child whose top-level parent has index 3 gives index 4.
		/// </summary>
		private void InitializeIndex(IShape highestSelectedShape)
		{
			if (highestSelectedShape == null)
			{
				return;
			}

			// the index is given as one more than that of the selected parent top-level shape.

			this.Index = (highestSelectedShape.HasParent ? highestSelectedShape.TopLevelParent : highestSelectedShape).Index + 1;

			// The time manager is only marked dirty when the service has one.
			if (Service.TimeManager != null)
			{
				MakeTimeManagerDirty();
			}
		}

		public virtual void PasteTriggers(List<ITriggerBase> excludeTriggers)
		{
			// Triggers.Paste returns a map from old trigger Guid to new trigger Guid, or null.
			Hashtable triggerGuidMap = Triggers.Paste(excludeTriggers);

			// this really belongs in a derived class override, but...
			if (this is ITextBox textBox && triggerGuidMap != null)
			{
				// Hyperlinks that point at a renumbered trigger are rewritten to its new Guid.
				// Hyperlinks whose target is not in the map keep their Guid.
				foreach (ITextHyperlink hyperlink in textBox.Hyperlinks)
				{
					if (triggerGuidMap.ContainsKey(hyperlink.TriggerGuid))
					{
						hyperlink.TriggerGuid = (Guid)triggerGuidMap[hyperlink.TriggerGuid];
					}
				}
			}
		}

		public Guid SerializedParentGuid
		{
		    get { return (Guid)Model.ParentGuid; }
		}

        public virtual void InlineEdit(IUndoGroup undoGroup = null)
        {
            // The parameterless form passes '\0' to the character overload, which hands it to the
            // layer.
            InlineEdit(default(char), undoGroup);
        }

		public void InlineEdit(char c, IUndoGroup undoGroup = null)
		{
			Layer.InlineEdit(c, undoGroup);
		}

		public void InlineEdit(Action<ITextDocument> action, IUndoGroup undoGroup = null)
		{
			Layer.InlineEdit(action, undoGroup);
		}

		public virtual bool CanInlineEdit
        {
			// True only when the layer's size handles include the Text flag.
			get { return (Layer.SizeHandles & SizeHandleCapabilities.Text) == SizeHandleCapabilities.Text; }
		}

		public virtual bool ImmediateEdit
        {
			get { return true; }
		}

		public virtual void PerformLayout()
		{
			// The performinglayout flag blocks re-entry while a layout pass is running, and the
			// finally block clears it even if layout throws.
			if (performinglayout)
			{
				return;
			}

			performinglayout = true;

			try
			{
				// A placeholder's rectangle is used only while the shape has no children.
				// Otherwise the shape lays out against its own location.
				if (Placeholder != null && !HasChildren)
				{
					PerformLayout(Placeholder.Location);
				}
				else
				{
					PerformLayout(Location);
				}
			}
			finally
			{
				performinglayout = false;
			}
		}

		public virtual void PerformLayout(RectangleF layoutRectangle)
		{
			// Centers in the rectangle, passing true when the user has not set a placeholder
			// location.
			Center(layoutRectangle, !UserPlaceholderLocation);
		}

		internal bool GetAnyDisposingInHierarchy()
		{
			// Walks from this shape up through every parent and reports whether any of them is
			// disposing.
			for (IShape shape = this; shape != null; shape = shape.Parent)
			{
				if (shape.IsDisposing)
				{
					return true;
				}
			}
			return false;
		}

		internal void PerformLayout(LayoutEngineEventArgs args)
		{
			Debug.Assert(args != null);

			// Layout is skipped entirely while this shape or any ancestor is being disposed.
			if (GetAnyDisposingInHierarchy())
			{
				return;
			}

			// While layout is suspended, only the first args are cached, and later ones do not
			// replace them. Every request is still handed to the layout engine.
			if (IsLayoutSuspended)
			{
				if (cachedLayoutEventArgs == null)
				{
					this.cachedLayoutEventArgs = args;
				}

				LayoutEngine.ProcessSuspendedLayoutEventArgs(this, args);
				return;
			}

			try
			{
				// The count is forced to 1 during OnLayout and set back to 0 afterwards, not
				// restored to any earlier value.
				layoutsuspendcount = 1;
				OnLayout(args);
			}
			finally
			{
				layoutsuspendcount = 0;
				if (Parent != null)
				{
					// The parent is told about the change with a "Child." prefix. For example, an
					// affected property of "Size" is reported to the parent as "Child.Size".
					LayoutTransaction.DoLayout(Parent, this, "Child." + args.AffectedProperty);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void PerformLayout(IShape affectedShape, string affectedProperty)
		{
			PerformLayout(new LayoutEngineEventArgs(affectedShape, affectedProperty));
		}

		public virtual bool CanChangeZOrder => true;

		/// <summary>
		/// Determines if we're dealing with a legacy type object
		/// </summary>
		/// <param name="placeHolderElement"></param>
		/// <returns></returns>
		private static bool IsLegacyCharacterType(XElement placeHolderElement)
		{
			// True when the type attribute is "pho" or "ill". The element must carry a type
			// attribute, because Value is read without a null check.
			return placeHolderElement.Attribute("type").Value.Equals("pho", StringComparison.InvariantCulture)
			       || placeHolderElement.Attribute("type").Value.Equals("ill", StringComparison.InvariantCulture);
		}

		private readonly object _thumbnaillocker = new object();

		/// <summary>
		/// Creates a copy of the model for the given serialization context.
		/// </summary>
		protected virtual TModel CreateModelForCopy(StreamingContext context)
		{
			// An IStreamingContext marks a copy that carries appearance. FileContext is the only
			// context that keeps the cloned text untouched.
			var includeAppearance = context.Context is IStreamingContext;
			var includeText = context.Context is FileContext;

			// Copy the existing model, properties etc.
			var result = this.Model.Clone(true) as TModel; 
			
			// Outside a FileContext, the text is replaced only when includeAppearance holds. It
			// becomes the GetTextCore rendering of the model text, or empty when the plain text is
			// empty.
			if (!includeText) // includeText only accepts FileContext
			{
				if (includeAppearance || this.ShouldSerializeFormattedText())
				{
					// Set the text.  This will be the logic as used in ToXElement
					if (includeAppearance)
					{
						result.FormattedText.Text = string.IsNullOrEmpty(this.InternalPlainText)
							? string.Empty
							: GetTextCore((string)this.Model.Text);
					}
				}
			}

			// When the appearance is a ShapeAppearance, its own copy model replaces the cloned
			// appearance.
			var appearance = this.InternalAppearance as ShapeAppearance;

			if (appearance != null)
			{
				result.Appearance = appearance.CreateModelForCopy();
			}

			return result;
		}

		/// <summary>
		/// Gets the model which may or may not be a clone of the internal model
		/// depending upon the serialization context of the given context.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		protected override TModel ModelForContext(StreamingContext context)
		{
			// Copy contexts get a freshly built model, and every other context receives the live
			// Model itself.
			bool isCopyOperation = context.Context is IStreamingContext;

			TModel model = Model;
			if (isCopyOperation)
			{
				model = CreateModelForCopy(context);
			}
			return model;
		}

		protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetModelObjectData(info, context);

			// The renderer is written only for non-copy contexts. SetModelObjectData reads it back
			// with a null default.
			if (!(context.Context is IStreamingContext))
			{
				// design serializer
				info.AddValue("model-renderer", renderer);
			}
		}

		protected override void SetModelObjectData(ModelSerializer<TModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew=false)
		{
			base.SetModelObjectData(modelSerializer, info, context, isNew);
			renderer = info.GetValue<IShapeRenderer>("model-renderer", null);
			// A restored renderer is rebound to this shape.
			if (renderer != null)
				renderer.Shape = this;
		}

		/// <summary>
		/// Forwards the model change to every sub-object that exists, then clears the cached parent
		/// and resets the shape to its initial state.
		/// </summary>
		public override void OnModelChanged()
		{
			base.OnModelChanged();
			AssetReference.OnModelChanged();
			((ModelList<TriggersModel, TriggerModel, ITriggerBase>)_triggers)?.OnModelChanged();
			((ModelList<ShapeStatesModel, ShapeStateModel, IShapeState>)_shapestates)?.OnModelChanged();
			if (_appearance != null)
				_appearance.OnModelChanged();
			if (renderer is IModelItem renderModelItem) renderModelItem.OnModelChanged();
			if (animations != null)
				animations.OnModelChanged();
			if (hyperlink != null)
				hyperlink.OnModelChanged();
			if (propertyBag != null)
				propertyBag.OnModelChanged();
			if (scoringdata != null)
				scoringdata.OnModelChanged();
			if (dragDropProperties != null)
				dragDropProperties.OnModelChanged();
			if (dialData != null)
				dialData.OnModelChanged();
			if (_padding != null)
				_padding.OnModelChanged();
			parent = null;
			if (children != null)
				children.OnModelChanged();
			ResetToInitialState(false);
		}

        protected virtual string GetFormattedText()
        {
            return GetTextCore((string)Model.Text); 
        }

		public override void OnDeserialization(object sender)
		{
			// A dial manager is created only when deserialization did not supply one.
			if (dialShapeManager == null)
			{
				dialShapeManager = new DialShapeManager(new DialConvertibleShapeWrapper(this), UndoManager);
			}

			if (animations != null)
			{
				animations.Shape = this;
			} else
			{
				Loggers.Shapes.LogInformation("animations");
			}

			// The placeholder reference is cleared, and children are rebound and deserialized
			// before the base handler runs last.
			placeholder = null;
			if (children != null)
			{
				children.Shape = this;
			    children.OnDeserialization(sender);
			}
			
			ResetToInitialState(false);
			base.OnDeserialization(sender);
		}

		private void UpgradeLegacyProperties()
		{
			// Applies only to legacy picture fills whose width or height is negative. A negative
			// dimension is turned into a mirrored image, while Width and Height themselves are
			// left unchanged here.
			if (isLegacy && Appearance != null && Appearance.FillType == FillType.Picture)
			{
				// if the internal values are negative, create a new Image with the correct proportions.
				if (Width < 0 || Height < 0)
				{
					// we read it in from the appearance
					if (Appearance.PictureFill.Asset != null)
					{
						using (var container = Appearance.PictureFill.Asset.GetImage(0, false))
						{
							var image = container?.Image;

							// swap the points around the other way and reset the width and height properties.
							if (image != null)
							{
								if (image is Metafile metafileImage)
								{
									// A metafile is redrawn into a new EMF+ dual metafile. The
									// destination bounds have the matching dimension negated,
									// which mirrors the drawing on that axis.
									using (var dc = new DeviceContext())
									{
										var imageToUse = new Metafile(dc.Hdc, EmfType.EmfPlusDual);
										using (var graphics = Graphics.FromImage(imageToUse))
										{
											var pageUnit = graphics.PageUnit;
											var bounds = image.GetBounds(ref pageUnit);
											var metafileSize = bounds;
											if (Width < 0)
											{
												metafileSize.Width *= -1;
											}

											if (Height < 0)
											{
												metafileSize.Height *= -1;
											}

											graphics.DrawImage(metafileImage, metafileSize, bounds, GraphicsUnit.Pixel);
											image = imageToUse;
										}
									}
								}
								else
								{
									// A bitmap is flipped in place. A negative width flips it
									// horizontally, and a negative height uses Rotate180FlipX,
									// which is a vertical flip.
									if (Width < 0)
									{
										image.RotateFlip(RotateFlipType.RotateNoneFlipX);
									}

									if (Height < 0)
									{
										image.RotateFlip(RotateFlipType.Rotate180FlipX);
									}
								}

								// The flipped image becomes a new asset that replaces the picture
								// fill's asset.
								var refreshedImage = Assets.CreateAsset(image);
								Appearance.PictureFill.Asset = refreshedImage;
							}
						}
					}
				}
			}
		}

		private void LinkTimeLayers()
		{
			// Time layers are bound only when the shape collection, its time layers and a time
			// parent all exist.
			if (Shapes != null && Shapes.TimeLayers != null && TimeParent != null)
			{
				BindTimeLayers(Shapes.TimeLayers);
			}
		}

		void TimelineModel.ITime.RepaintViews()
		{
			this.MakeDirty(true);
		}

		public override int EntranceAnimationDurationMs
		{
			get
			{
				// Reports 0 when entrance animation is unsupported or has no duration. For
				// example, an entrance duration of 1.5 seconds reads as 1500.
				return !SupportsEntranceAnimation 
					? 0
					: (int)(Animations.EntranceDuration?.TotalMilliseconds ?? 0);
			}
			set
			{
				// The equality shortcut applies only when entrance animation is supported. Any
				// other value is written inside an undo group.
				if (SupportsEntranceAnimation && Animations.EntranceDuration?.TotalMilliseconds == value)
				{
					return;
				}
				using (var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.AnimationDurationTransactionName))
				{
					undoGroup.Add(Animations);
					Animations.EntranceDuration = TimeSpan.FromMilliseconds(value);
				}
			}
		}

		public override int ExitAnimationDurationMs
		{
			get
			{
				// Reports 0 when exit animation is unsupported or has no duration, and otherwise
				// the duration in whole milliseconds.
				return !SupportsExitAnimation
					? 0
					: (int)(Animations.ExitDuration?.TotalMilliseconds ?? 0);
			}
			set
			{
				// The equality shortcut applies only when exit animation is supported. Any other
				// value is written inside an undo group.
				if (SupportsExitAnimation && Animations.ExitDuration?.TotalMilliseconds == value)
				{
					return;
				}
				using (var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.AnimationDurationTransactionName))
				{
					undoGroup.Add(Animations);
					Animations.ExitDuration = TimeSpan.FromMilliseconds(value);
				}
			}
		}

		public override int DefaultMotionPathDurationMs
		{
			get
			{
				// Without a default motion path, the getter reports 0 and the setter does nothing.
				IMotionPath motionPath = this.GetDefaultMotionPath();
				return (int)(motionPath?.AnimationDuration.TotalMilliseconds ?? 0);
			}

			set
			{
				IMotionPath motionPath = this.GetDefaultMotionPath();
				if (motionPath != null)
				{
			        if (motionPath.AnimationDuration.TotalMilliseconds != value)
			        {
			            using (var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.AnimationDurationTransactionName))
			            {
			                undoGroup.Add(motionPath);
			                motionPath.AnimationDuration = TimeSpan.FromMilliseconds(value);
			            }
			        }
				}
			}
		}

		public override TimelineModel.ITimeManager RootTimeParent
		{
			get
			{
				// The cached root is rebuilt whenever TimeParent differs from the value cached
				// with it.
				if (cachedRootTimeParent == null ||TimeParent != cachedTimeParent)
				{
					cachedRootTimeParent = null;
					TimelineModel.ITimeManager timeManager = TimeParent;
					// Walks up from the time parent until reaching the slide or a manager that is
					// not ITime. The last ISubSlide seen is kept, which is the outermost one below
					// the slide. For example, with a shape in a group in sub-slide S on slide P,
					// the result is S. When no sub-slide is met, the slide is used.
					while (timeManager != Slide)
					{
						if ((timeManager as ISubSlide) != null)
						{
							cachedRootTimeParent = timeManager as TimelineModel.ITimeManager;
						}
						if (!(timeManager is TimelineModel.ITime time))
						{
							break;
						}
						timeManager = time.TimeParent;
					}

					if (cachedRootTimeParent == null)
					{
						cachedRootTimeParent = Slide as TimelineModel.ITimeManager;
					}

					cachedTimeParent = TimeParent;
				}
				return cachedRootTimeParent;
			}
		}

		/// <summary>
		/// The parent shape is the time parent when there is one, and otherwise the slide is.
		/// </summary>
		public override TimelineModel.ITimeManager TimeParent => Parent != null ? Parent as TimelineModel.ITimeManager : Slide as TimelineModel.ITimeManager;

		public override IList<TimelineModel.ITime> GetChildrenAsITime()
		{
			return Children.OfType<TimelineModel.ITime>().ToList();
		}
		
		public override bool CanShow => base.CanShow && ShowInTimeline;

		public int ZOrder
		{
			get
			{
                // A ZOrder of -1 means it has not been assigned yet. The parent, or the slide for
                // top-level shapes, renumbers its children before the value is read.
                if (Model.ZOrder == -1)
                {
                    if (Parent != null)
                    {
                        Parent.UpdateChildZOrder();
                    }
                    else if (Slide != null)
                    {
                        Slide.UpdateChildZOrder();
                    }
                }
                return Model.ZOrder;
            }

            // Changes go through RegisterUndo, so they can be undone.
            set => this.RegisterUndo(() => Model.ZOrder, value, nameof(ZOrder));
		}

		public virtual void UpdateChildZOrder()
		{
			IReadOnlyList<IShape> children = this.Children.AsReadOnly();
			for (var i = 0; i < children.Count; i++)
			{
				// Each child's z-order becomes its position in the Children list, starting at 0.
				children[i].ZOrder = i;
			}
		}

		public bool ContainsIndirectly(IShape child)
		{
			// Walks the child's parent chain. The result is true only for a strict ancestor, so a
			// shape is never reported as containing itself.
			if (child == null) // this won't happen usually, but it may happen if we're dealing with states
			{
				throw new ArgumentNullException(nameof(child));
			}
			while ((child = child.Parent) != null)
			{
				if (child == this)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A depth-first, pre-order count. The index is bumped before each shape is compared, then
		/// the shape's children are visited, then the top-level shapes of each of its states. For
		/// example, starting at -1 with top-level shapes [A with child B, C] and no states, A is 0,
		/// B is 1 and C is 2.
		/// </summary>
		private bool GetLayerIndex(IList shapes, ref int index)
		{
			foreach (IShape shape in shapes)
			{
				index++;
				if (shape == this)
				{
					return true;
				}

				if (GetLayerIndex(shape.Children.ToArray(), ref index))
				{
					return true;
				}

				foreach (IShapeState state in shape.States)
				{
					ArrayList parentlessshapes = new ArrayList();
					foreach (IShape s in state.Shapes)
					{
						if (s.Parent == null)
						{
							parentlessshapes.Add(s);
						}
					}

					if (GetLayerIndex(parentlessshapes, ref index))
					{
						return true;
					}
				}
			}

			return false;
		}

		public int LayerIndex
		{
			get
			{
				int index = -1;
				var slide = Slide;
				// Without a slide, the result stays -1. A state is replaced by the slide of the
				// shape that owns it, so state shapes are counted within the real slide.
				if (slide != null)
				{
					if (slide is IShapeState state)
					{
						slide = state.Shape.Slide;
					}
					ArrayList parentlessshapes = new ArrayList();
					foreach (IShape shape in slide.Shapes)
					{
						if (shape.Parent == null)
						{
							parentlessshapes.Add(shape);
						}
					}
					GetLayerIndex(parentlessshapes, ref index);
				}
				return index;
			}
		}

		private List<IShape> ShapesOnSlide
		{
			get
			{
				// A new list of the slide's top-level shapes, in collection order, is built on
				// every read.
				List<IShape> shapes = new List<IShape>();
				for (var i = 0; i < Slide.Shapes.Count; i++)
				{
					IShape shape = Slide.Shapes[i];
					if (shape.Parent == null)
					{
						shapes.Add(shape);
					}
				}
				return shapes;
			}
		}

		public override int Index
		{
			get
			{
				return ZOrder;
			}
			set
			{
				// For a top-level shape, the value is a position among top-level shapes,
				// translated into a position in the whole Shapes collection. For example, with
				// Shapes [A, child of A, B, C], a value of 1 maps to B at index 2. Values at or
				// past the end use shapesonslide.Count - 1.
				if (Parent == null)
				{
					List<IShape> shapesonslide = this.ShapesOnSlide;
					var index = shapesonslide.Count - 1;
					if (value < shapesonslide.Count)
					{
						index = Shapes.IndexOf(shapesonslide[value]);
					}
					base.Index = index;

					UpdateChildZOrder();

					// Pinned shapes are re-pinned after every move so they stay at the bottom or
					// top.
					UpdateTopBottomShapes();
				}

				if (Parent != null)
				{
					// A child is moved within its parent's children, after which the parent
					// renumbers their z-orders and the Shapes collection is marked dirty.
					Parent.Children.Move(value, this);
					Parent.UpdateChildZOrder();
					Shapes.MakeDirty();
				}

				Shapes.TimeLayersStageContext?.Invalidate();
			}
		}

		public void UpdateTopBottomShapes()
		{
			// Runs only when this shape is not pinned itself. Each pinned shape's Index assignment
			// calls back into this method, but that call returns at this check, which stops the
			// recursion.
			if (!KeepOnTop && !KeepOnBottom)
			{
				List<IShape> istopshapes = this.ShapesOnSlide.FindAll(delegate(IShape item) { return item.KeepOnTop; });
				List<IShape> isbottomshapes = this.ShapesOnSlide.FindAll(delegate(IShape item) { return item.KeepOnBottom; });

				int index = 0;
				// Bottom-pinned shapes take indexes 0, 1, and so on, and top-pinned shapes count
				// down from Shapes.Count - 1.
				foreach (IShape shape in isbottomshapes)
				{
					shape.Index = index;
					index++;
				}

				index = Shapes.Count - 1;
				foreach (IShape shape in istopshapes)
				{
					shape.Index = index;
					index--;
				}
			}
		}

		public IAssets Assets
		{
			get
			{
				// Uses the slide's project when there is one, otherwise falls back to the current
				// project, and returns null when neither exists.
				if (Slide == null || Slide.Project == null)
				{
					if (ProjectProvider.Current == null)
					{
						return null;
					}
					return ProjectProvider.Current.Assets;
				}
				return Slide.Project.Assets;
			}
		}

		protected virtual bool IncludeMasterPlaceholders => true;

		public virtual IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
		{
			// A state's default shape inherits from the owning shape's appearance, or from the
			// default state's default shape when this is not the default state.
			if (this.Slide is IShapeState state && state.DefaultShape == this)
			{
				if (state.IsDefault)
				{
					return state.Shape?.PrivateData.Appearance;
				}
				else if (state.ShapeStates != null)
				{
					var defstate = state.ShapeStates.Default.DefaultShape;
					if (defstate != null)
					{
						return defstate.Appearance;
					}
					else
					{
						return state.Shape.PrivateData.Appearance;
					}
				}
			}

			// The fallback order is the placeholder, then the layout placeholder of the same type,
			// then the master slide's placeholder. After that, a font request falls back to the
			// parent's appearance, and otherwise the result is null.
			var pl = this.GetPlaceholder(this.IncludeMasterPlaceholders);
			if (pl != null)
			{
				return pl.Appearance;
			}
			else if (this.PlaceholderType != PlaceholderType.None)
			{
				IPlaceholder placeholder = null;
				if (this.Slide != null && this.Slide.Layout != null)
				{
					placeholder = this.Slide.Layout.GetPlaceholder(this.PlaceholderType);
					if (placeholder == null && (this.Slide.MasterSlide != null))
					{
						placeholder = this.Slide.MasterSlide.GetPlaceholder(this.PlaceholderType);
					}
					if (placeholder != null)
					{
						return placeholder.Appearance;
					}
				}
			}
			if (prop == AppearanceDefault.Font)
			{
				if (HasParent)
				{
					return this.Parent.Appearance;
				}
			}
			return null;
		}
        
		IAppearance IAppearanceCallback.SlideAppearance
        {
			get 
            {
				if (Slide == null)
					return this.Appearance;
                // A state shape reports the appearance of its owning shape's slide, and a shape
                // without a slide reports its own appearance.
                return (Slide is IShapeState state) ? state.Shape.Slide.Appearance : Slide.Appearance;
			}
		}

		Size IAppearanceCallback.SlideSize
        {
			get 
			{ 
				// Without a slide, the shape's own size is used, with fractions dropped by ToSize,
				// so 100.7 becomes 100.
				return Slide == null ? Size.ToSize() : Slide.Size; 
			}
		}
	}
}
