using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using System.Drawing;
using System.Runtime.Serialization;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Zaldaren.Internal;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.History;
using Zaldaren.Timeline;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design.Properties;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Text;
using Zaldaren.Design.Internal;
using Autofac;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.ProjectVisitor;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Triggers;
using Zaldaren.Timeline.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Configuration;

namespace Zaldaren.Design
{
	/// <summary>
	/// A shape that can contain text
	/// </summary>
	public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider, ITime, ITimeManager, IHistoryData, ISerializable,
			IAssetReferenceDataSource, IAssetConsumer, ITriggerProvider, IArrangedElement, IDisposable, ITrigger, IResizeable, IResizeableProvider, IAccessibleShape, IShape,
			IShapeItem, ICollectionItem, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, ITimeCollectionItem,
			ITimeManagerCollectionItem, IAssetUser, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider,
			IShapePrivateData, IDeserializationComplete, ITriggerBranching, IVariableUser, ITranslationNode, IProjectNode, IAiSubInput, IRequireUpdatesAfterCopy, IPlayerShape, IShapeStateInfo, IThumbnailFactory, IThumbnailSource
	{
		/// <summary>
		/// Gets and sets a value indicating if the shape is hidden from view
		/// </summary>
		public override bool Hidden
		{
			get
			{
				// While a conditional end time is being edited, a separate hidden flag is used.
				if (EditingConditionalEndTime)
					return base.HiddenDuringConditionalEndTime;
				// ensure time manager is never hidden. this can happen when dragging shapes from one location in the to the timeline
				if (ProjectFile.TimelineService.TimeManager == this)
					return false;
				return InternalHidden;
			}
			set
			{
				var control = Layer.StageContext as Control;
				if (EditingConditionalEndTime)
				{
					if (base.HiddenDuringConditionalEndTime != value)
					{
						AddSimpleHistory(Properties.Resources.HiddenChange);
						base.HiddenDuringConditionalEndTime = value;
						Slide.RootSlide.MakeBackgroundDirty();
						MakeDirty();
						if (control != null)
							control.Invalidate();
					}
				}
				else
				{
					if (GetState(STATE_HIDDEN) != value)
					{
						AddHistory(Properties.Resources.HiddenChange);
						SetState(STATE_HIDDEN, value);
						// The layer visibility is kept in step with the hidden bit.
						if (HasLayer)
							Layer.Visible = !value;
						if (HasChildren)
						{
							if (control != null)
								control.Invalidate();
						}
						MakeDirty();
					}

					//ensure parent is always show when child is visible
					if (!GetState(STATE_HIDDEN))
					{
						// Unhiding also unhides the parent, which recurses up the chain of
						// parents.
						if (Parent != null)
							Parent.Hidden = false;
					}
				}
				ReportIssues();
			}
		}

		/// <summary>
		/// Gets and sets a value indicating if the shape will prevent the user from clicking on this shape.
		/// </summary>
		public override bool Locked
		{
			get
			{
				var locked = GetState(STATE_LOCKED);
				// A shape counts as locked when it or any ancestor is locked.
				if (Parent != null)
					return locked || Parent.Locked;
				return locked;
			}
			set
			{
				if (GetState(STATE_LOCKED) != value)
				{
					AddSimpleHistory(Properties.Resources.LockChange);
					SetState(STATE_LOCKED, value);
					if (HasLayer)
					{
						Layer.Locked = value;
						if (HasChildren && Layer.StageContext != null)
							((Layer.StageContext as LayeredImage)).Invalidate();
					}
				}

				//ensure parent is always unlock when child is unlocked
				if (!GetState(STATE_LOCKED))
				{
					// Unlocking also unlocks the parent, recursing upward, so an unlocked child
					// never sits under a locked parent.
					if (Parent != null)
						Parent.Locked = false;
				}
			}
		}

	

		public virtual void AddSelection(IList<IShape> shapes)
		{

		}

		protected virtual void OnIsLayoutShapeSet()
		{
		}
		

		protected internal bool ResizingTextToFit
		{
			get
			{
				return GetState(STATE_RESIZINGTEXT);
			}
			set
			{
				SetState(STATE_RESIZINGTEXT, value);
			}
		}

		public bool IsLayoutShape
		{
			get
			{
				return GetState(STATE_LAYOUTSHAPE);
			}
			set
			{
				SetState(STATE_LAYOUTSHAPE, value);
				OnIsLayoutShapeSet();
			}
		}

		public virtual bool SupportsMergeShapes
		{
			get
			{
				return false;
			}
		}
		public IShape GetShapeFromAdornment(ShapeStateAdornment adornment)
		{
			// The first flag whose named state exists wins, checked in this order. When no flag
			// matches, the shape itself is returned.
			if ((adornment & ShapeStateAdornment.Visited) > 0)
			{
				if (States.Contains(Constants.StateVisited))
					return States.GetState(Constants.StateVisited).ShapeOnState;
			}

			if ((adornment & ShapeStateAdornment.Checked) > 0)
			{
				if (States.Contains(Constants.StateSelected))
					return States.GetState(Constants.StateSelected).ShapeOnState;
			}
			if ((adornment & ShapeStateAdornment.Hover) > 0)
			{
				if (States.Contains(Constants.StateHover))
					return States.GetState(Constants.StateHover).ShapeOnState;
			}
			if ((adornment & ShapeStateAdornment.Down) > 0)
			{
				if (States.Contains(Constants.StateDown))
					return States.GetState(Constants.StateDown).ShapeOnState;
			}
			if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
			{
				if (States.Contains("Drop Incorrect"))
					return States.GetState("Drop Incorrect").ShapeOnState;
			}
			if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
			{
				if (States.Contains("Drop Correct"))
					return States.GetState("Drop Correct").ShapeOnState;
			}
			if ((adornment & ShapeStateAdornment.DragOver) > 0)
			{
				if (States.Contains("Drag Over"))
					return States.GetState("Drag Over").ShapeOnState;
			}
			if ((adornment & ShapeStateAdornment.Disabled) > 0)
			{
				if (States.Contains(Constants.StateDisabled))
					return States.GetState(Constants.StateDisabled).ShapeOnState;
			}
			return this;
		}

		protected static TNew ReplaceWithNewShapeType<TOld, TNew>(TOld oldShape, IAsset asset)
			where TOld : class, IShape
			where TNew : class, IShape, Design.Shapes.IShapeInitializesFromAsset
		{
			// The new shape is placed at the location taken from the old shape's editing context
			// shape.
			var oldContextShape = oldShape.EditingContextShape<TOld>();
			using (var group = new UndoManagerProvider().UndoManager.BeginUndoGrouping("ReplaceWithNewShapeType"))
			{
				group.Add(oldShape.Slide);
				var newShape = ShapeFactory.CreateShape<TNew>(picture =>
				{
					picture.Initialize(oldShape.Slide, asset);
				});
				newShape.SetLocation(oldContextShape.PrivateData.Location.Location);


				var guid = (oldShape.Asset as ICollectionItem)?.Guid ?? oldShape.AssetGuid;

				//check for matching states - this will just copy everything over
				if (oldShape.HasStates)
				{
					// The default index is read before the states move and restored afterwards,
					// because adding states to the new shape can change it.
					var defaultIndex = oldShape.States.Default.Index;
					var stateShapes = oldShape.States.ToList().Where(state => state.IsDefault == false);
					foreach (var s in stateShapes)
					{
						//find match on asset guid, use new shape type if match
						var stateShape = s.DefaultShape as TOld;
						// Nested state shapes that use the same asset are replaced too. The self
						// check stops endless recursion.
						if (stateShape != null && stateShape.AssetGuid == guid && stateShape != oldShape)//prevent ReplaceWithNewShapeType causing infinate loop
						{
							ReplaceWithNewShapeType<TOld, TNew>(stateShape, asset);
						}

						newShape.States.Add(s);
					}

					newShape.States.Default.Index = defaultIndex;
				}

				newShape.DialData.CopyFrom(oldShape.DialData);

				// Trigger moves are batched inside one update. Each trigger's data is repointed
				// from the old shape's guid to the new one.
				using (ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate())
				{
					foreach (var trigger in oldShape.Triggers)
					{
						newShape.Triggers.Add(trigger);
						trigger.Data.ReplaceGuidFast(oldShape.Guid, newShape.Guid);
					}
				}

				//copy animations
				if (oldShape.HasEntranceAnimation)
					newShape.Animations.Entrance = oldShape.Animations.Entrance;
				if (oldShape.HasExitAnimation)
					newShape.Animations.Exit = oldShape.Animations.Exit;

				foreach (var m in oldShape.Animations.MotionPaths)
				{
					m.Shape = newShape;
				}



				newShape.MorphKey = oldShape.MorphKey;

				//set
				newShape.Parent = oldShape.Parent;
				newShape.Index = oldShape.Index;

				//since parent is set the add(oldShape) also adds child so delete after
				if (newShape.StartTime <= oldShape.StartTime)
				{
					newShape.EndTime = oldShape.EndTime;
					newShape.Duration = oldShape.Duration;
					newShape.ShowInTimeline = oldShape.ShowInTimeline;
					newShape.ShowUntilEnd = oldShape.ShowUntilEnd;
					newShape.AlwaysShow = oldShape.AlwaysShow;
					newShape.StartTime = oldShape.StartTime;
				}
				else
				{
					newShape.StartTime = oldShape.StartTime;
					newShape.EndTime = oldShape.EndTime;
					newShape.Duration = oldShape.Duration;
					newShape.ShowInTimeline = oldShape.ShowInTimeline;
					newShape.ShowUntilEnd = oldShape.ShowUntilEnd;
					newShape.AlwaysShow = oldShape.AlwaysShow;
				}


				//remember important name
				var name = oldShape.Name;
				var typeName = oldShape.TypeName;
				oldShape.Delete();

				//set alt text
				newShape.AltText = oldShape.AltText;

				// try and use exising shape bounds size.
				// there are scenarios where the shape style size woul override the size fo the new shape causing it to resize on a slight delay.
				newShape.Size = newShape.Size.ScaleToFit(oldShape.Size);

				//restore import name
				newShape.Name = name;
				newShape.TypeName = typeName;

				//reset guids - this makes sure emf datatemp files are resynced as well
				newShape.ResetGuids(newShape);

				return newShape;
			}
		}

		/// <summary>
		/// Gets a vlaue indicating if the shape will save a score to the manifest
		/// </summary>
		public virtual bool IsScored
		{
			get
			{
				return HasParent && Parent.IsScored;
			}
		}

		/// <summary>
		/// Gets and sets a value indicating if the shape will save a value to user reports in the lms/xapi
		/// </summary>
		public bool SupportsReview { get; set; }



		/// <summary>
		/// Gets a list of shapes that should be unchecked after the quiz if this shape is not part of the quiz
		/// </summary>
		/// <returns></returns>
		public virtual IList<IShape> GetShapesToUncheck()
		{
			// This returns null when there is no group id, and an empty list when there is an id
			// but no matches.
			List<IShape> shapes = null;
			var groupid = GroupId;
			if (!string.IsNullOrEmpty(groupid))
			{
				shapes = new List<IShape>();

				//try and get some previously completed radio buttons
				var q = this.Slide.GetPublishableShapesByGroupId(groupid);
				if (q.Count > 0)
				{
					foreach (var s in q)
					{
						if (s != this && s.ContainsState(Constants.StateSelected))
						{

							var checkedShape = s;
							if (s.IsGrouped)
							{
								// Grouped shapes are reported by their top group, so a whole group
								// is unchecked together.
								checkedShape = s.TopGroup;
							}

							// Groups that contain this shape, and duplicates, are skipped.
							if (checkedShape != this && !checkedShape.ContainsIndirectly(this))
							{
								if (!shapes.Contains(checkedShape))
									shapes.Add(checkedShape);
							}
						}
					}
				}
			}
			return shapes;
		}

		protected virtual bool ShouldUpscaleImage(IEnumerable<MetaSource> sources)
		{
			return sources.ShouldUpscaleImage() && IsVectored == false;
		}


		/// <summary>
		/// Gets and sets a value indicating if the shape should be rendered when displaying the slide for published output, print, and pdf
		/// </summary>
		public virtual bool CanPublish
		{
			get
			{
				// Rounding applies before the zero check. A width of 0.4 rounds to 0, and the
				// shape is then not publishable.
				return !InternalHidden && ArePublishable(Rectangle.Round(Location));
			}
		}

		/// <summary>
		/// Validates that output contains an image size with a non zero width and height
		/// </summary>
		/// <param name="bounds"></param>
		/// <returns></returns>
		protected virtual bool ArePublishable(Rectangle bounds)
		{
			return bounds.Width != 0 && bounds.Height != 0;
		}


		/// <summary>
		/// Gets the stroke width of the shape in pixels.
		/// </summary>
		public virtual float? StrokeWidth
		{
			get
			{
				return default(float?);
			}
		}

		/// <summary>
		/// Gets and sets a value indicating the image will be transparent
		/// </summary>
		public virtual bool Transparent
		{
			get
			{
				return GetState(STATE_TRANSPARENT);
			}
			set
			{
				if (Transparent != value)
				{
					SetState(STATE_TRANSPARENT, value);
					if (HasLayer)
						Layer.Transparent = value;
					//this does not requrie a refresh because the parent collection repaints when transpaerncy is chnaged
				}
			}
		}

		public virtual string GetGroupId()
		{
			// grouprefcounter.Busy stops TopGroup.GetGroupId from recursing back into this shape.
			// If the top group has no id, the shape's own _groupid is used.
			if (IsGrouped && !grouprefcounter.Busy)
			{
				grouprefcounter.Increment();
				try
				{
					//handle nested groups by searching for id from highest parent
					var groupid = TopGroup.GetGroupId();
					if (!string.IsNullOrEmpty(groupid))
						return groupid;
				}
				finally
				{
					grouprefcounter.Decrement();
				}
			}
			return _groupid;
		}

		/// <summary>
		/// Gets and sets any radio group id for the shape.  
		/// </summary>
		public string GroupId
		{
			get
			{
				// Locking grouprefcounter serialises the Busy check and the increment across
				// threads.
				lock (grouprefcounter)
				{
					return GetGroupId();
				}
			}
			set
			{
				if (_groupid != value)
				{
					_groupid = value;
					MakeDirty(false);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating if the shapee supports the blue tick to select and report on review checks
		/// </summary>
		public virtual bool AutoCheck
		{
			get
			{
				return true;
			}
		}

		float InheritedOpacity
		{
			get
			{
				//use default shape - in dialogs the parent is th use not the dialog, in that case the dfefault shape supports de-serialization from the GUI such as Animation.EntranceAnimation
				//it also enables the pro to edit colors from a hover or selected state

				if (inheritedopacitycheck == false)
				{
					// This guard stops recursion if the context shape's Opacity resolves back to
					// this shape. The re-entrant call returns 100.
					inheritedopacitycheck = true;
					try
					{
						var contextshape = this.DefaultContextShape<IShape>();
						if (contextshape != null && contextshape != this)
							return contextshape.Opacity;
					}
					finally
					{
						inheritedopacitycheck = false;
					}
				}
				return 100f;
			}
		}
		/// <summary>
		/// Indicates the % of opacity to use when rendering the shape
		/// </summary>
		public float Opacity
		{
			get
			{
				// float.MaxValue marks the opacity as not set locally, so it is read from the
				// default context shape. When there is none, the value is 100.
				if (opacity == float.MaxValue)
				{
					return InheritedOpacity;
				}
				return opacity;
			}
			set
			{
				// The comparison uses the resolved Opacity, which may be inherited, so setting the
				// inherited value again does nothing.
				if (Opacity != value)
				{
					var contextshape = this.EditingContextShape<IShape>();
					if (contextshape == this)
					{
						// A value equal to the inherited one is stored as the float.MaxValue
						// sentinel. The shape then keeps following the context shape instead of
						// freezing a copy.
						if (value == InheritedOpacity)
						{
							opacity = float.MaxValue;
						}
						else
						{
							opacity = value;
						}
					}
					else
					{
						// When this shape is not the editing context, the value is written to the
						// context shape and this shape inherits it through the sentinel.
						opacity = float.MaxValue;
						contextshape.Opacity = value;
					}

					if (HasLayer)
						Layer.Opacity = opacity;
					MakeDirty();
				}
			}
		}

		private Color InheritedColorKey
		{
			get
			{
				if (inheritedcolorkeycheck == false)
				{
					// This is a re-entrancy guard like the opacity one. A re-entrant call returns
					// Color.Empty.
					inheritedcolorkeycheck = true;
					try
					{
						var contextshape = this.DefaultContextShape<IShape>();
						if (contextshape != null && contextshape != this)
							return contextshape.ColorKey;
					}
					finally
					{
						inheritedcolorkeycheck = false;
					}
				}
				return Color.Empty;
			}
		}

		/// <summary>
		/// Indicates the color to treat as transparent when rendering the shape
		/// </summary>
		public Color ColorKey
		{
			get
			{
				// Color.Empty means no local key, so the key is inherited from the context shape.
				if (colorkey == Color.Empty)
				{
					return InheritedColorKey;
				}
				return colorkey;
			}
			set
			{
				if (ColorKey != value)
				{
					AddHistory(Properties.Resources.SetTransparentColorTransactionName);
					var contextshape = this.EditingContextShape<IShape>();
					if (contextshape == this)
					{
						// Setting the inherited colour stores Color.Empty, which keeps the key
						// inherited.
						if (value == InheritedColorKey)
						{
							colorkey = Color.Empty;
						}
						else
						{
							colorkey = value;
						}
					}
					else
					{
						colorkey = Color.Empty;
						contextshape.ColorKey = value;
					}

					if (HasLayer)
						Layer.ColorKey = colorkey;
					MakeDirty();

					OnColorKeyChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:ColorKeyChanged" /> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnColorKeyChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Shape"/> is visible in the timeline.
		/// </summary>
		public virtual bool ShowInTimeline
		{
			get
			{
				// Shapes on a state slide are never shown in the timeline, whatever state bit 4
				// holds.
				return GetState(4) && !(Slide is IShapeState);
			}
			set
			{
				SetState(4, value);
				Shapes.MakeDirty();
			}
		}

	

		/// <summary>
		/// Gets the time manager controller.
		/// </summary>
		/// <value>The time manager controller.</value>
		public override ITimeManagerController TimeManagerController
		{
			get { return Slide?.TimeManagerController; }
		}

		/// <summary>
		/// Gets the service.
		/// </summary>
		/// <value>The service.</value>
		public override ITimelineService Service
		{
			get { return ProjectFile.TimelineService; }
		}

		const int STATE_USEPAUSE = 8;

		/// <summary>
		/// Gets or sets the clip start time in milliseconds.
		/// </summary>
		/// <value>The clip start time in milliseconds.</value>
		public override int StartTime
		{
			get
			{
				return TimeLayerContext.StartTime;
			}
			set
			{
				TimeLayerContext.StartTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the clip duration in milliseconds.
		/// </summary>
		/// <value>The clip duration in milliseconds.</value>
		public override int Duration
		{
			get
			{
				// Shapes that do not use the timeline read and write their parent's duration
				// instead of their own.
				if (UsesTimeline == false && Parent != null)
				{
					return Parent.Duration;
				}
				return TimeLayerContext.Duration;
			}
			set
			{
				if (UsesTimeline == false && Parent != null)
				{
					Parent.Duration = value;
					return;
				}
				base.Duration = value;
			}
		}

		/// <summary>
		/// Gets a value indicating if the timeline will be pause after the clips lifetime
		/// </summary>
		public bool Pause
		{
			get
			{
				return GetState(STATE_USEPAUSE);
			}
			set
			{
				if (Pause != value)
				{
					AddHistory(Properties.Resources.Pause);
					SetState(STATE_USEPAUSE, value);
					MakeDirty();
					NotifyTimeChanged();
				}
			}
		}


		public virtual IEnumerable<IAiSubInput> AiSubInputs
		{
			get
			{
				foreach (var ob in GetShapeWithStateShapes().OfType<IAiSubInput>())
				{
					yield return ob;
				}
			}
		}

		public virtual IEnumerable<string> AiSubInputText
		{
			get
			{
				return Enumerable.Empty<string>();
			}
		}

		public virtual AiSubInputType AiSubInputType
		{
			get
			{
				return AiSubInputType.Shape;
			}
		}
		


		public virtual void GetSizeHandles(ref Handles handles)
		{
			//lock the top left responizing hanlde for entrance animations in a state shape - otherwise it will confilct with the state size
			if (IsStateShape)
			{
				var state = ProjectProvider.CurrentShapeState;
				if (state != null)
				{
					//scenario if user is setting orign from animations then ignore this logic
					if (state.DefaultShape == this)
					{
						// While the default shape of the current state is edited, its top-left
						// resize handle is removed.
						handles &= ~Handles.CornerTL;
					}
				}
			}
		}

		public virtual IShapeState CreateShapeStateInstance(string stateName)
		{
			return new ShapeState(States, stateName);
		}
		public virtual IShapeState CreateShapeStateInstance(XElement xelement, IXContext context)
		{
			return new ShapeState(xelement, context);
		}

		protected virtual Type LayerType
		{
			get
			{
				return typeof(ShapeLayer);
			}
		}

		protected override Type TimeLayerContextType
		{
			get
			{
				return typeof(ShapeTimeLayerContext);
			}
		}

		/// <summary>
		/// Gets a value indicating if the shape has a UI element
		/// </summary>
		public bool HasLayer
		{
			get
			{
				return layer != null;
			}
		}

		/// <summary>
		/// Gets a value representing a user interface object where this item is presented on the designer
		/// </summary>
		public ShapeLayer Layer
		{
			get
			{
				// Double-checked locking creates the layer once. Dirty tracking is suspended so
				// that creating the layer does not mark the project changed.
				if (layer == null)
				{
					lock (layerLock)
					{
						if (layer == null)
						{
							Project?.ProjectFile?.SuspendDirty();
							try
							{
								layer = CreateLayerInstance();
							}
							finally
							{
								Project?.ProjectFile?.ResumeDirty();
							}
						}

					}
				}
				return layer;
			}
			set
			{
				layer = value;
			}
		}

		protected virtual ShapeLayer CreateLayerInstance()
		{
			return CreateShapeLayer(Shapes?.Layers, this);
		}
		public virtual Size DefaultSize
		{
			get
			{
				return CommonProperties.DefaultSize;
			}
		}
		public virtual Size MinimumSize
		{
			get
			{
				return CommonProperties.DefaultMinimumSize;
			}
		}
		public virtual Size MaximumSize
		{
			get
			{
				return CommonProperties.DefaultMaximumSize;
			}
		}


		protected SizeF StageSize
		{
			get
			{
				return Slide?.Size ?? SizeF.Empty;
			}
		}

		protected RectangleF StageRectangle
		{
			get
			{
				return new RectangleF(new PointF(0, 0), StageSize);
			}
		}

		public void CenterOnStage(RectangleF r)
		{
			Layer.CenterOnStage(r);
		}


		public bool FlippedYAxis
		{
			get
			{
				return Width < 0;
			}
		}

		public bool FlippedXAxis
		{
			get
			{
				return Height < 0;
			}
		}

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public float VisibleWidth
		{
			get
			{
				return Math.Abs(Width);
			}
			set
			{
				Layer.SaveLocation();
				value = Math.Abs(value);
				// A negative width means the shape is flipped, so the right edge stays fixed. For
				// X=100 and W=-40 the right edge is 60. Setting 50 gives X=110 and W=-50, and the
				// right edge is still 60.
				if (FlippedYAxis)
				{
					var b = Location;
					b.X = b.Right + value;
					b.Width = -value;
					Location = b;
				}
				else
				{
					Width = value;
				}
				OnMoved(MoveReason.Mouse);
			}
		}
		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public float VisibleHeight
		{
			get
			{
				return Math.Abs(Height);
			}
			set
			{
				Layer.SaveLocation();
				value = Math.Abs(value);
				// This is the same as the width case, with the bottom edge kept fixed while the
				// height is negative.
				if (FlippedXAxis)
				{
					var b = Location;
					b.Y = b.Bottom + value;
					b.Height = -value;
					Location = b;
				}
				else
				{
					Height = value;
				}
				OnMoved(MoveReason.Mouse);
			}
		}

		/// <summary>
		/// Gets a value indicating the size of the shape has been defined by the user eescplitically and not loaded from the template.
		/// When this property is true the shape will not receive placeholder size changes in order to preserve discrete user input.
		/// </summary>
		public bool UserDefinedSize
		{
			get
			{
				return GetState(STATE_USERDEFINEDSIZE);
			}
			set
			{
				// User-defined flags are left untouched during undo or redo, so replaying history
				// does not change them.
				if (UndoManager == null || UndoManager.IsUndoingOrRedoing == false)
				{
					SetUserDefinedSizeCore(value);
				}
			}
		}
		protected virtual void SetUserDefinedSizeCore(bool value)
		{
			SetState(STATE_USERDEFINEDSIZE, value);
		}

		/// <summary>
		/// Gets a value indicating the location of the shape has been defined by the user eescplitically and not loaded from the template.
		/// When this property is true the shape will not receive placeholder size changes in order to preserve discrete user input.
		/// </summary>
		public bool UserDefinedLocation
		{
			get
			{
				return GetState(STATE_USERDEFINEDLOCATION);
			}
			set
			{
				if (UndoManager == null || UndoManager.IsUndoingOrRedoing == false)
					SetState(STATE_USERDEFINEDLOCATION, value);
			}
		}
		/// <summary>
		/// Gets a value indicating the shape has been resized by the user
		/// </summary>
		protected virtual bool Resized
		{
			get
			{
				return GetState(STATE_RESIZED);
			}
			set
			{
				SetState(STATE_RESIZED, value);
			}
		}

		public virtual RectangleF CalculateResizeBounds(RectangleF oldBounds)
		{
			return Slide.ResizeCalculator.CalculateBounds(oldBounds, LockAspectRatio);
		}

		/// <summary>
		/// Resizes the control.
		/// </summary>
		/// <param name="oldSize">Size of the old.</param>
		/// <param name="newSize">Size of the new.</param>
		public virtual void Resize(Size oldSize, Size newSize)
		{
			//caused crash when moving un-merged texttaggroup to another layout.
			if (Slide is IBaseLayout)
				return;

			var oldBounds = GetBoundsCore(new BoundsArgs(oldSize, resizing: true));
			var newBounds = CalculateResizeBounds(oldBounds);



			//return original location if mode resize or center
			if (IsStateShape)
			{
				// In Scale and Crop modes, a state shape keeps its original bounds.
				if (Slide.ResizeCalculator.Mode == Zaldaren.Enums.ResizeMode.Scale || Slide.ResizeCalculator.Mode == Zaldaren.Enums.ResizeMode.Crop)
				{
					newBounds = oldBounds;
				}
			}

			//states always maintain their original size
			if (HasStates)
				newBounds.Size = oldBounds.Size;

			//maintain original size and location if user specified
			if (UsesPlaceholderBounds && !IsDefaultShape)
			{
				// For placeholder-bound shapes, only the parts the user has defined take the newly
				// calculated bounds. Everything else stays at the old bounds.
				if (!UserDefinedLocation)
				{
					newBounds.X = oldBounds.X;
					newBounds.Y = oldBounds.Y;
				}
				if (!UserDefinedSize)
				{
					newBounds.Width = oldBounds.Width;
					newBounds.Height = oldBounds.Height;
				}
			}

			//only resize if bounds has changed
			if (newBounds != oldBounds)
			{
				// The old size is passed in resize mode so that GetBoundsCore reads the unscaled
				// stored location rather than a slide-scaled one.
				SetBoundsCore(newBounds.X, newBounds.Y, newBounds.Width, newBounds.Height, BoundsSpecified.All, new BoundsArgs(oldSize, resizing: true));
				// Recording the new designed size stops later GetBoundsCore calls from scaling
				// these already-resized bounds again.
				UpdateSlideSize(newSize);
			}
			if (Slide.ResizeCalculator.Mode == Zaldaren.Enums.ResizeMode.Scale)
			{
				// Scale mode adjusts line scaling instead of font sizes. The two branches are
				// exclusive.
				Appearance.LineStyle.SetLineScale(newSize, oldSize);
			}
			else if (!HasStates && !UsesPlaceholderBounds || IsStateShape && !RootShapeUsesPlaceholderBounds)
			{
				//other wise allow text to scale
				MaintainFontSizes(newSize, oldSize);
			}
			// Once set, this makes GetBoundsCore return the stored bounds without design-size
			// scaling, except on layout slides.
			Resized = true;
			MakeDirty();

			if (HasStates)
			{
				IShapeState defaultState = null;
				foreach (IShapeState state in States)
				{
					if (state.IsDefault)
					{
						defaultState = state;
					}
					else
					{
						state.Resize(oldSize, newSize);
					}
				}
				// The default state is resized after all the others, so the other states are
				// already in step when it runs.
				if (defaultState != null)
				{//done last so all states match
					defaultState.Resize(oldSize, newSize);
				}
			}
		}



		public void MaintainFontSizes(SizeF newSize, SizeF oldSize)
		{
			// The factor is the ratio of the old document scale to the new one. It is applied to
			// both the default font size and every font size in the text.
			var scale = FontScaler.DocumentScale(oldSize, Project.UseNewFontScaling) / FontScaler.DocumentScale(newSize, Project.UseNewFontScaling);

			//set default shape font size
			Appearance.SetDefaultFontSize(GetDefaultFontSize() * scale);

			// set dynamic values
			this.Text = DocumentStateHelper.ScaleFontSizes(this.Text, scale);
		}

		/// <summary>
		/// Gets the designed slide size size
		/// </summary>
		public Size DesignedSlideSize
		{
			get
			{
				// Until a designed size is recorded, the current slide size is used.
				if (slidesize.IsEmpty && Slide != null)
				{
					return Slide.Size;
				}
				return slidesize;
			}
		}
		public void UpdateSlideSize(Size newSize)
		{
			// An empty size is ignored, so the last designed size is kept.
			if (!newSize.IsEmpty)
			{
				slidesize = newSize;
			}
		}

		/// <summary>
		/// Gets a value indicating shaoe requires the placeholder Gets a value indicating the size has been loaded from a placeholder
		/// </summary>
		public bool UsesPlaceholderBounds
		{
			get
			{
				// State shapes other than the default follow placeholder bounds even when they
				// have no placeholder, unless the user location is in use.
				return UserPlaceholderLocation == false && (Placeholder != null || (IsStateShape && !IsDefaultShape));
			}
		}

		bool RootShapeUsesPlaceholderBounds
		{
			get
			{
				var state = Slide as IShapeState;
				return state != null && state.Shape != null && state.Shape.UsesPlaceholderBounds;
			}
		}
		/// <summary>
		/// Gets a value indicating if the shape should ignore placeholder location and size and use the users movements instead
		/// </summary>
		public bool UserPlaceholderLocation
		{
			get
			{
				return GetState(STATE_USERPLACEHOLDERLOCATION);
			}
			set
			{
				if (UserPlaceholderLocation != value)
				{
					if (value && Placeholder != null)
					{
						// Switching to the user location freezes the current placeholder bounds
						// and slide size. Both user-defined flags are set so that template changes
						// stop applying.
						_location = Location;
						UpdateSlideSize(Slide.Size);
						SetState(STATE_USERDEFINEDLOCATION, true);
						SetState(STATE_USERDEFINEDSIZE, true);
					}
					SetState(STATE_USERPLACEHOLDERLOCATION, value);
				}
			}
		}

		public string RawText
		{
			get
			{
				return InternalText;
			}
		}

		public GraphicsPath GetPath()
		{
			return EditingContextState.GetPath();
		}

		public void SetPath(GraphicsPath path)
		{
			EditingContextState.SetPath(path);
		}

		/// <summary>
		/// Gets the location of the placeholder 
		/// </summary>
		/// <param name="defaultBounds"></param>
		/// <returns></returns>
		protected virtual RectangleF GetPlaceholderLocation(RectangleF defaultBounds)
		{
			//for non default state shapes if shape has been resized by user but loading from template we need to retain the new user defined size
			if (Placeholder != null)
			{
				var rect = Placeholder.Location;
				if (IsPartOfState)
				{
					//do not change location of states
					return new RectangleF(defaultBounds.Left, defaultBounds.Top, rect.Width, rect.Height);
				}
				else
				{
					return rect;
				}
			}
			return GetDefaultShapeLocation(defaultBounds);
		}

		protected RectangleF GetDefaultShapeLocation(RectangleF defaultBounds)
		{
			//if this is a state shape pull the location from the higher level shape
			if (IsStateShape && IsDefaultShape == false)
			{
				var shape = ((IShapeState)Slide).Shape;
				if (shape != null)
				{
					// With no states, the location comes straight from the owning shape's private
					// data. Otherwise it comes from the default state's shape.
					if (shape.States.Count == 0)
					{
						//in the paint events of this shape the state we are editing is setup as current and HasPlaceholderBounds will be true the retrieve placeholer size from the higher level shape
						return shape.PrivateData.Location;
					}

					var state = ((IShapeStateInfo)shape.States.Default).ShapeOnState;
					if (state != null)
					{
						//for the reason above use default location
						return state.Location;
					}
				}
			}
			return defaultBounds;
		}

		private RectangleF PlaceholderToClient(RectangleF bounds)
		{
			//replace location and size with placeholders if this is not a default state
			if (UsesPlaceholderBounds)
			{
				var x = bounds.Left;
				var y = bounds.Top;
				var width = bounds.Width;
				var height = bounds.Height;

				var l = GetPlaceholderLocation(bounds);

				//scenario - user adds a background (svg) then edits location, again then changes background style
				//expect the last user defined size and location to retained even though a new placeholder size is loaded from source
				if (UserDefinedLocation == false)
				{
					x = l.Left;
					y = l.Top;
				}
				if (UserDefinedSize == false)
				{
					width = l.Width;
					height = l.Height;
				}
				return new RectangleF(x, y, width, height);


			}
			return bounds;
		}


		/// <summary>
		/// Gets the location in actual pixel size
		/// </summary>
		protected internal virtual RectangleF GetBoundsCore(BoundsArgs e)
		{
			// An empty args value means a normal query, so the location is resolved through the
			// editing context state relative to Origin. A non-empty args value, as passed during a
			// resize, reads the raw stored location so that it is not adjusted twice.
			var location = e.IsEmpty ? EditingContextState.GetSlideLocation(Origin, _location) : _location;

			//replace location and size with placeholders if this is not a default state
			if (UsesPlaceholderBounds)
			{
				return PlaceholderToClient(location);
			}

			/* shapes always are lotaed at designed slide size
			 * This is essential to resize images because they calculate resize based on the design scale
			 * All rendering is scaled with the parents transpaerncy or thorugh the slides scale property
			 * To support high dpi rendering the layer are rendered outside of winforms which does not support high dpi scaling otherwise
			 */
			//the only time we shoul not return a scaled location is from a resize opertion 
			//because the size ahs already been recalcualted to fit the new slide size

			if (Slide == null) return location;
			// The guards below return the stored location unscaled. Scaling to the current slide
			// size only happens for a plain query on the shape being edited, before any resize has
			// recalculated its bounds.
			if (!e.IsEmpty) return location;
			// After Resize the stored bounds already fit the new slide size, so scaling them again
			// would double the change. Layout slides are excluded and keep scaling.
			if (Resized && !(Slide is IBaseLayout)) return location;
			if (EditingContextState != this)
				return location;

			var cur = Slide.Size;
			var org = DesignedSlideSize;
			if (cur != org)
			{
				//calculate a scale factor to apply based of the slide size vs the actual slide size
				var scale = new SizeF(cur.Width / org.Width, cur.Height / org.Height);
				if (LockAspectRatio == false)//low benefit - imagse use the new aspect mapping edit mode Change mode
				{
					return new RectangleF(location.Left * scale.Width, location.Top * scale.Height, location.Width * scale.Width, location.Height * scale.Height);
				}
				else
				{
					// This takes the larger axis scale, but never less than 1. The result is then
					// shrunk to fit a box of the original size times that factor, which keeps the
					// aspect ratio. For example, scales of 2 and 1.5 give a max of 2, so a 200x100
					// shape can grow to at most 400x200.
					var max = Math.Max(1, Math.Max(scale.Width, scale.Height));

					return DrawingHelper.ShrinkRectangleToFit(
					new RectangleF(location.Left * scale.Width, location.Top * scale.Height, location.Width * scale.Width, location.Height * scale.Height),
					new RectangleF(0, 0, location.Width * max, location.Height * max));
				}
			}
			return location;
		}
	}
}
