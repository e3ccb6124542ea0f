/*
 * Resolves an appearance's font, color, style and pen settings, and paints its frame. Each getter
 * reads its own model value first and falls back to the default appearance from
 * GetDefaultAppearance when that value holds its "unset" marker: empty, zero, -1, Inherit,
 * PenAlignment.Left or the default guid. Setters route changes through RegisterUndoAction so they
 * can be reverted. Cached wrappers such as foreColor, defaultForeColor, defaultTextStyle,
 * quickStyle and backgroundStyle are built lazily from the model. The Paint overloads fill in
 * rotation 0, AppearanceDrawState.All and the item bounds. The rectangle overload stores
 * originalrect for the length of the call so DrawFrame can widen it for outset strokes.
 */
namespace Zaldaren.Design.DataModel
{
	using DataModel;
	using Design.DataModel.Themes;
	using Experiments;
	using Dialogs;
	using Text.Xml;
	using Text;
	using DataModel.Drawing;
	using Zaldaren.DataModel.Enums;
	using Zaldaren.DataModel.SimpleTypes;
	using Properties;
	using Shapes;
	using Model;
	using Timeline;
	using Threading;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Xml.Serialization;
	using Drawing;
	using Zaldaren.Drawing.Imaging;
	using Undo;
	using System.Linq;
	using ThreeSixty.Facade;
	using Zaldaren.DataModel;
	using Zaldaren.Drawing.Imaging;

    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IAppearance where TModel : global::Zaldaren.DataModel.Design.Appearance.AppearanceModel, new()
	{
		#region Private Properties

		/// <summary>
		/// Stores a clone of the color's model, or null, and clears the cached foreColor so the
		/// getter rebuilds it from the new model value on its next read.
		/// </summary>
		private void SetForeColor(ThemeColor? value)
		{
			Model.ForeColor = value != null ? value.Value.Model.Clone<ForeColorModel>(true) : null;
			foreColor = null;
		}

		/// <summary>
		/// Keeps the cached reference and the model's stored key in step; a null value writes a
		/// null key.
		/// </summary>
		private void SetDefaultTextStyle(ITextStyleRef value)
		{
			defaultTextStyle = value;
			Model.DefaultFont.TextStyle = value?.UniqueKey;
		}
		#endregion Private Properties

		#region Public Properties

		[XmlElement("gradOverlayFill")]
		public GradientOverlay GradientOverlayFill
		{
			// Created on first read, wrapping Model.GradientOverlayFill with this appearance as
			// its owner.
			get { return gradientOverlayFill ?? (gradientOverlayFill = new GradientOverlay(Model.GradientOverlayFill, this)); }
			private set { SetGradientOverlayFill(value); }
		}

		[XmlAttribute("shine")]
		public BoolState ShineAttribute
		{
			// Raw serialized state, which may be Inherit; Shine resolves Inherit to a real value.
			get { return Model.HasShine; }
			set { Model.HasShine.Value = value; }
		}

		[XmlIgnore]
		public bool Shine
		{
			get
			{
				// Inherit defers to the fill default appearance; with no default, Shine reads as
				// false.
				if (Model.HasShine == BoolState.Inherit)
				{
					IAppearance a = GetDefaultAppearance(AppearanceDefault.Fill);
					return a != null && a.Shine;
				}
				return Model.HasShine == BoolState.True;
			}
			set
			{
				BoolState b = value ? BoolState.True : BoolState.False;
				// Only a change of state is recorded; the delegate writes the value it is given
				// and raises Change(false).
				if (Model.HasShine != b)
				{
					RegisterUndoAction(oldValue =>
					{
						Model.HasShine = oldValue;
						Change(false);
					}, () => Model.HasShine.Value, value ? BoolState.True : BoolState.False);
				}
			}
		}

		[XmlIgnore]
		public ThemeColor ForeColor
		{
			get
			{
				// An empty model color inherits from the font default; with no default it falls
				// back to the theme's Text1 color.
				if (Model.ForeColor.IsEmpty)
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					return defaultAppearance == null ? ThemeColor.FromTheme(ThemeColorType.Text1) : defaultAppearance.ForeColor;
				}
				if (foreColor == null)
					foreColor = new ThemeColor(Model.ForeColor);
				return foreColor ?? ThemeColor.Empty;
			}
			set
			{
				// The comparison uses the cached foreColor, which stays null until the getter has
				// built it.
				ThemeColor? oldValue = foreColor;
				if (oldValue != value)
				{
					// value is used in delegates below and must be stored in a variable to capture null reference at that point in time
					global::Zaldaren.DataModel.ModelElement clone = value.Model.Clone(true);
					// The delegate copies into the existing model element rather than replacing
					// it, then clears the cache so the next read wraps the copied value.
					RegisterUndoAction(oldValue2 =>
					{
						Model.ForeColor.CopyFrom(oldValue2);
						foreColor = null;
						Change(false);
					}, () => Model.ForeColor.Clone(true), clone);
				}
			}
		}

		[XmlIgnore]
		public bool HasForeColor
		{
			get 
			{
				// Placeholders never report a fore color, even when their model holds one.
				if (this.Callback is IPlaceholder)
					return false;

				// Otherwise true when this model has a color or any appearance up the font default
				// chain reports one.
				return !Model.ForeColor.IsEmpty || (GetDefaultAppearance(AppearanceDefault.Font)?.HasForeColor == true);
			}
		}

		[XmlIgnore]
		public ThemeColor LinkColor
		{
			get
			{
				// linkColor lives only in this object, not in the model; empty inherits from the
				// font default, else the theme Hyperlink color.
				if (linkColor.IsEmpty)
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					return defaultAppearance != null ? defaultAppearance.LinkColor : ThemeColor.FromTheme(ThemeColorType.Hyperlink);
				}
				return linkColor;
			}
			set { linkColor = value; }
		}

		#region DefaultFont

		[XmlElement("defFontname")]
		public string DefaultFontNameAttribute
		{
			get { return Model.DefaultFont.Name; }
			set { Model.DefaultFont.Name.Value = value; }
		}

		[XmlIgnore]
		public string DefaultFontName
		{
			get
			{
				// A null or empty name inherits; the end of the chain gives an empty string.
				if (string.IsNullOrEmpty(Model.DefaultFont.Name))
				{
                    var psa = GetDefaultAppearance(AppearanceDefault.Font);
					return psa != null ? psa.DefaultFontName : string.Empty;
				}
				return Model.DefaultFont.Name;
			}
			set
			{
				// Assigning the same name adds no undo entry.
				if (Model.DefaultFont.Name != value)
					this.RegisterUndoAction(() => Model.DefaultFont.Name, value);
			}
		}
		/// <summary>
		/// Unlike SetForeColor, the cache is set to the new value rather than cleared.
		/// </summary>
		private void SetDefaultForeColor(ThemeColor? newColor)
		{
			defaultForeColor = newColor;
			Model.DefaultFont.Color = newColor != null ? newColor.Value.Model.Clone<ThemeColorModel>(true) : null;
		}

		[XmlIgnore]
		public ThemeColor DefaultForeColor
		{
			get
			{
				// Unlike ForeColor, the fallback with no default is ThemeColor.Empty, not a theme
				// color.
				if (Model.DefaultFont.Color.IsEmpty)
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					return defaultAppearance == null ? ThemeColor.Empty : defaultAppearance.DefaultForeColor;
				}
				if (defaultForeColor == null)
					defaultForeColor = new ThemeColor(Model.DefaultFont.Color);
				return defaultForeColor ?? ThemeColor.Empty;
			}
			set
			{
				ThemeColor? oldValue = defaultForeColor;
				if (oldValue != value)
				{
					// value is used in delegates below and must be stored in a variable to capture null reference at that point in time
					global::Zaldaren.DataModel.ModelElement clone = value.Model.Clone(true);
					// This delegate clears the cache but, unlike the ForeColor one, does not call
					// Change(false).
					RegisterUndoAction(oldValue2 =>
						{
							Model.DefaultFont.Color.CopyFrom(oldValue2);
							defaultForeColor = null;
						}, () => Model.DefaultFont.Color.Clone(true), clone);
				}
			}
		}

		[XmlIgnore]
		public Color DefaultLinkColor
		{
			get
			{
				// Color.Empty marks the in-memory value as unset and sends the lookup to the font
				// default.
				if (defaultLinkColor == Color.Empty)
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					return defaultAppearance != null ? defaultAppearance.DefaultLinkColor : Color.Empty;
				}
				return defaultLinkColor;
			}
			set { defaultLinkColor = value; }
		}

		[XmlElement("defFontSize")]
		public float DefaultFontSizeAttribute
		{
			get { return Model.DefaultFont.Size; }
			set { Model.DefaultFont.Size.Value = value; }
		}

		public float DefaultFontSize
		{
			get { return GetDefaultFontSize(); }
			set
			{
				// The 1e-05 tolerance keeps float noise from creating undo entries.
				if (global::Zaldaren.Utility.FloatingPointHelper.NotEqual((float)Model.DefaultFont.Size, value, 1e-05))
					this.RegisterUndoAction(() => Model.DefaultFont.Size, value);
			}
		}

		public float GetDefaultFontSize()
		{
			// A size of zero means unset and recurses up the font default chain, returning 0 at
			// its end; with this size 0 and a default of 18, the result is 18.
			if (global::Zaldaren.Utility.FloatingPointHelper.Equal((float)Model.DefaultFont.Size, 0d, 1e-05))
				return GetDefaultAppearance(AppearanceDefault.Font)?.GetDefaultFontSize() ?? 0;
			
			return Model.DefaultFont.Size;
		}

		public void SetDefaultFontSize(float fontSize)
		{
			// Goes through the property so the change is recorded for undo.
			DefaultFontSize = fontSize;
		}

		public void ScaleDefaultFontSize(float scale)
		{
			// Scales only explicit sizes, writing directly without an undo entry; 12 at scale 1.5
			// becomes 18, while an inherited 0 stays 0 and keeps following the default.
			if (global::Zaldaren.Utility.FloatingPointHelper.NotEqual((float)Model.DefaultFont.Size, 0d, 1e-05))
				Model.DefaultFont.Size *= scale;
		}

		[XmlIgnore]
		public ITextStyleRef DefaultTextStyle
		{
			get
			{
				// The reference is built lazily from the stored key; when neither the reference
				// nor the key exists, the font default's style is returned.
				if (defaultTextStyle == null && !string.IsNullOrEmpty(Model.DefaultFont.TextStyle))
                    defaultTextStyle = new TextStyleRef(Model.DefaultFont.TextStyle);

				return defaultTextStyle ?? GetDefaultAppearance(AppearanceDefault.Font)?.DefaultTextStyle;
			}
			set
			{
				// ResetDefaults runs before the change is registered; the undo action writes
				// through SetDefaultTextStyle so the cached reference and the model key change
				// together.
				ResetDefaults();
				// value is used in delegates below and must be stored in a variable to capture null reference at that point in time
				ITextStyleRef clone = value;
				RegisterUndoAction(SetDefaultTextStyle, () => defaultTextStyle, clone);
			}
		}

		[XmlElement("defFontStyle")]
		public int DefaultFontStyleAttribute
		{
			// Serialized as its integer value, where -1 is the unset marker checked by
			// DefaultFontStyle.
			get { return (int)Model.DefaultFont.Style.Value; }
			set { Model.DefaultFont.Style.Value = (FontStyle)value; }
		}

		[XmlIgnore]
		public FontStyle DefaultFontStyle
		{
			get
			{
				// -1 marks the style as unset; with no default it is returned as is, so callers
				// may receive (FontStyle)(-1).
				if (Model.DefaultFont.Style.Value == (FontStyle)(-1))
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					return defaultAppearance != null ? defaultAppearance.DefaultFontStyle : (FontStyle)(-1);
				}
				return Model.DefaultFont.Style;
			}
			set
			{
				if (Model.DefaultFont.Style != value)
				{
					this.RegisterUndoAction(() => Model.DefaultFont.Style, value);
				}
			}
		}

		[XmlIgnore]
		public virtual CapitalizationType DefaultCapitalizationType
		{
			get
			{
				// Capitalization uses the same -1 marker, returned unchanged when no default
				// exists.
				if ((int)(CapitalizationType)Model.DefaultFont.CapitalizationType == (int)(-1))
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					return defaultAppearance != null ? defaultAppearance.DefaultCapitalizationType : (CapitalizationType)(-1);
				}
				return Model.DefaultFont.CapitalizationType;
			}
			set
			{
				if (Model.DefaultFont.CapitalizationType != value)
				{
					// The delegate writes the value it is given and raises Change(false).
					RegisterUndoAction(oldValue =>
					{
						Model.DefaultFont.CapitalizationType = oldValue;
						Change(false);
					}, () => Model.DefaultFont.CapitalizationType.Value, value);
				}
			}
		}

		#endregion DefaultFont

		[XmlElement("qsguid")]
		public Guid QuickStyleGuid
		{
			get
			{
				// The default guid means unset and resolves through the font default; with no
				// default, the model's default guid is returned.
				if (Model.QuickStyleGuid == AppearanceModel.Defaults.QuickStyleGuid)
				{
					IAppearance defaultAppearance = GetDefaultAppearance(AppearanceDefault.Font);
					if (defaultAppearance != null)
					{
						return defaultAppearance.QuickStyleGuid;
					}
				}
				return Model.QuickStyleGuid;
			}
			set
			{
                // Registered without an equality check, so every assignment adds an undo entry.
                this.RegisterUndoAction(() => Model.QuickStyleGuid, value);
			}
		}

		[XmlIgnore]
		public IQuickStyle QuickStyle
		{
			get
			{
				// Guid.Empty yields null. An inherited guid's style is returned without caching,
				// so a later change to the default appearance is picked up.
				if (quickStyle == null && QuickStyleGuid != Guid.Empty)
				{
					QuickStyles quickStyles = QuickStyles.Load();

					if (Model.QuickStyleGuid == AppearanceModel.Defaults.QuickStyleGuid)
						return quickStyles[QuickStyleGuid];

					quickStyle = quickStyles[QuickStyleGuid];
				}
				return quickStyle;
			}
			set
			{
				if (quickStyle != value)
				{
					// value is used in delegates below and must be stored in a variable to capture null reference at that point in time
					(IQuickStyle quickStyle, Guid guid) clone = (value, value != null ? value.Guid : AppearanceModel.Defaults.QuickStyleGuid);
					// quickStyle and the guid are written again after CopyFrom, and the guid once
					// more after NotifyChangeAndSkipClearOfStyles, so the values chosen here are
					// the ones left in place.
					this.RegisterUndoAction<(IQuickStyle quickStyle, Guid guid)>(undoValue =>
					{
						this.quickStyle = undoValue.quickStyle;
						if (this.quickStyle != null)
						{
							CopyFrom(undoValue.quickStyle);
							this.quickStyle = undoValue.quickStyle;
							Model.QuickStyleGuid = undoValue.guid;
						}
						else
							Model.QuickStyleGuid = AppearanceModel.Defaults.QuickStyleGuid;

						NotifyChangeAndSkipClearOfStyles(false, true);

						if (this.quickStyle != null)
							Model.QuickStyleGuid = this.quickStyle.Guid;
					}, undoValue: () => (this.QuickStyle, Model.QuickStyleGuid.Value), clone);
				}
			}
		}

		[XmlElement("gsguid")]
		public Guid BackgroundStyleGuid
		{
			get
			{
				// Returns the raw guid; unlike QuickStyleGuid, it applies no default lookup.
				return Model.BackgroundStyleGuid;
			}
			set
			{
                this.RegisterUndoAction(() => Model.BackgroundStyleGuid, value);
			}
		}

		[XmlIgnore]
		public IBackgroundStyle BackgroundStyle
		{
			get
			{
				// An explicit guid is looked up and cached. The default guid with UsesDefaults
				// inherits from the BackgroundStyle default without caching; otherwise the result
				// is null.
				if (backgroundStyle == null)
				{
					if (Model.BackgroundStyleGuid != AppearanceModel.Defaults.BackgroundStyleGuid)
					{
						BackgroundStyles backgroundStyles = BackgroundStyles.Load();
						backgroundStyle = backgroundStyles[Model.BackgroundStyleGuid];
					}
					else if (UsesDefaults)
						return GetDefaultAppearance(AppearanceDefault.BackgroundStyle)?.BackgroundStyle;
				}
				return backgroundStyle;
			}
			set
			{
				if (backgroundStyle != value)
				{
					// A model snapshot is registered for undo only when the new style exposes a
					// model.
					if (value is IModelElementProvider ws)
						RegisterUndoAction<TModel>(RestoreModel, CloneModel, ws.Model.Clone<TModel>(true));

					// The guid and cache are set before CopyFrom and again after it, so they end
					// up naming the new style; a null style resets the guid to its default without
					// copying.
					BackgroundStyleGuid = (value != null) ? value.Guid : AppearanceModel.Defaults.BackgroundStyleGuid;
					backgroundStyle = value;
					if (value != null)
					{
						CopyFrom(value);
						BackgroundStyleGuid = value.Guid;
						backgroundStyle = value;
					}
				}
			}
		}

		[XmlAttribute("penAlignment")]
		public System.Drawing.Drawing2D.PenAlignment PenAlignmentAttribute
		{
			get { return (System.Drawing.Drawing2D.PenAlignment)Model.PenAlignment; }
			set { Model.PenAlignment.Value = value; }
		}

		[XmlIgnore]
		public System.Drawing.Drawing2D.PenAlignment PenAlignment
		{
			get
			{
				// Left serves as the unset marker: it inherits the Callback's alignment, or Center
				// when there is no callback.
				if (this.Model.PenAlignment == System.Drawing.Drawing2D.PenAlignment.Left)
				{
					return Callback != null ? Callback.PenAlignment : System.Drawing.Drawing2D.PenAlignment.Center;
				}
                return (System.Drawing.Drawing2D.PenAlignment)Model.PenAlignment;
			}
			set
			{
                this.RegisterUndoAction(() => Model.PenAlignment, value);
			}
		}
		#endregion Public Properties

		#region Private Methods

		private void SetPen(Pen pen)
		{
			// Applies the alignment, line style and callback to the pen through AppearancePainter.
			AppearancePainter.SetPen(pen, PenAlignment, this.LineStyle, Callback);
		}

		private void DrawFrame(Graphics graphics, Pen pen, GraphicsPath path)
		{
			this.SetPen(pen);

			// Outset drawing applies when no rectangle was recorded, as in the path overloads, or
			// when both sides exceed 1; thinner shapes draw normally.
			bool outsetApplies = this.originalrect.IsEmpty || (Math.Abs(this.originalrect.Width) > 1 && Math.Abs(this.originalrect.Height) > 1);
			if (PenAlignment == PenAlignment.Outset && outsetApplies)
			{
				using (GraphicsPath clone = (GraphicsPath)path.Clone())
				{
					// With a pen of width 4, w is 2, the path grows by 1 on each side, it is drawn
					// at width 2 and the pen is reset to 4.
					float w = pen.Width / 2;
					// we need to divide it twice since we want half the w to expand it in each direction
					// so inflate expands it by applying the width to each direction
					clone.Inflate(w / 2, w / 2);
					// We need to set the pen width to half since we want to draw half inside and hald outside
					pen.Width = w;
					// we need to make the path we draw bigger
					// draw outside path
					graphics.DrawPath(pen, clone);
					// reset the pen width
					pen.Width = w * 2;

					// we have to expand the rectangle for this the half to draw in case we need to 
					// create an underline or something
					if (!originalrect.IsEmpty)
					{
						// Widens the recorded rectangle by the pen width, or half of it for
						// compound lines; a 100x50 rectangle with a single 4 pen becomes 108x58,
						// then 107x57.
						float g = pen.Width;
						if (this.LineStyle.LineCompoundType != global::Zaldaren.DataModel.Enums.CompoundType.Single) { g = g / 2; }

						originalrect.Inflate(g, g);
						originalrect.Width -= 1;
						originalrect.Height -= 1;
					}
				}
			}
			else
			{
				// Any exception from DrawPath is caught, and the frame is left undrawn.
				try
				{
					graphics.DrawPath(pen, path);
				}
				catch
				{
				}

			}
		}

		#endregion

		#region Public Methods
		public override bool Equals(object obj)
		{
			// Comparing with an experiment means comparing with its Candidate through the operator
			// below.
			if (obj is AppearanceExperiment)
			{
				return this == ((AppearanceExperiment)obj).Candidate;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(Appearance<TModel> appearance, AppearanceExperiment experiment)
		{
			// A null experiment equals only a null appearance; otherwise the result is
			// Candidate.Equals, which is false when Candidate is null.
			if ((object)experiment == null)
				return (object)appearance == null;

			return experiment.Candidate?.Equals(appearance) == true;
		}

		public static bool operator !=(Appearance<TModel> appearance, AppearanceExperiment experiment)
		{
			return !(appearance == experiment);
		}

		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, AppearanceDrawState state = AppearanceDrawState.All,
			System.Drawing.Drawing2D.Matrix transform = null)
		{
			Paint(e, graphics, r, 0, state, transform);
		}

		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, float rotation, AppearanceDrawState state = AppearanceDrawState.All,
			System.Drawing.Drawing2D.Matrix transform = null)
		{
			// The rectangle itself serves as the item bounds.
			Paint(e, graphics, r, rotation, state, r, transform);
		}

		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, float rotation, AppearanceDrawState state, RectangleF itemBounds,
			System.Drawing.Drawing2D.Matrix transform = null)
		{
			// originalrect holds the rectangle only during this call and is reset to Empty
			// afterwards, so the path overloads see an empty one.
			this.originalrect = r;
			using (GraphicsPath path = new GraphicsPath())
			{
				// The rectangle is adjusted only when a line will be drawn and both sides exceed
				// 1.
				if (this.Callback != null && this.LineType != LineType.None && Math.Abs(r.Height) > 1f && Math.Abs(r.Width) > 1f)
				{
					if (this.PenAlignment == PenAlignment.Inset)
					{
						// when we insert a line we have to expand for the inset
						float lineInset = this.LineStyle.LineWidth / 2 + 2;
						// With a line width of 4, the inset is 4, so 100x50 becomes 108x58.
						r.Inflate(lineInset, lineInset);

					}
					else if (this.PenAlignment == PenAlignment.Outset)
					{
						r.Width -= 1;
						r.Height -= 1;
					}
				}

				RectangleF shapeRectangle = r;
				// A height or width of exactly 1 gives a single line instead of a rectangle.
				if (shapeRectangle.Height == 1)
					path.AddLine(shapeRectangle.TopLeft(), shapeRectangle.TopRight());
				else if (shapeRectangle.Width == 1)
					path.AddLine(shapeRectangle.TopLeft(), shapeRectangle.BottomLeft());
				else
					path.AddRectangle(shapeRectangle);
				Paint(e, graphics, r, path, rotation, state, true, itemBounds, transform);

			}

			this.originalrect = RectangleF.Empty;
		}

		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, System.Drawing.Drawing2D.Matrix transform = null)
		{
			Paint(e, graphics, r, path, AppearanceDrawState.All, transform);
		}

		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, AppearanceDrawState state, System.Drawing.Drawing2D.Matrix transform = null)
		{
			Paint(e, graphics, r, path, 0, state, transform);
		}

		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation,
			System.Drawing.Drawing2D.Matrix transform = null)
		{
			Paint(e, graphics, r, path, rotation, AppearanceDrawState.All, transform);
		}

		
		/// <summary>
		/// Overridable; the base returns the line width unchanged.
		/// </summary>
		protected virtual float LineWidthInPixels { get { return LineStyle.LineWidth; } }

		public float StrokeWidthInPixels
		{
			get
			{
				if (LineType != LineType.None)
				{
					float sl = LineWidthInPixels;
					
					PenAlignment pa = PenAlignment;
					// Inset reaches 1 pixel, Center reaches half the width rounded up (width 5
					// gives 3), and other alignments reach the full width; LineType.None gives 0.
					switch (pa)
					{
						case PenAlignment.Inset:
							sl = 1;
							break;
						case PenAlignment.Center:
							sl = (int)Math.Ceiling(sl / 2);
							break;
					}
					return sl;
				}
				return 0.0f;
			}
		}


		public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation, AppearanceDrawState state,
			System.Drawing.Drawing2D.Matrix transform = null)
		{
			Paint(e, graphics, r, path, rotation, state, true, transform);
		}
		#endregion Public Methods
	}
}
