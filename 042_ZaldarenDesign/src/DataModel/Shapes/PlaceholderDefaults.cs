/*
 * Holds a placeholder's default text formatting (text style, font, size, style, capitalization,
 * colour, alignment, direction, shadow, spacing, margins) in a PlaceholderDefaultsModel and
 * resolves each value against an IPlaceholderBaseProperties parent. Each value has an unset
 * marker: null, zero, Unknown, an empty colour or the four-flag font style. Getters return the
 * parent's value while their own is unset, and most setters store the unset marker instead of a
 * value equal to the parent's or the placeholder theme's, so the value keeps following them. Live
 * preview saves a history snapshot on the outermost Begin call and restores it on the matching End
 * call. Serialized entries are read one by one by name, and a nested class reports only values set
 * on this object or on its parent placeholder.
 */
using System;
using Zaldaren.DataModel;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using System.Runtime.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Font = Zaldaren.Windows.Forms.Font;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using static Zaldaren.DataModel.ModelProxies.ModelProxyUDT;
using TextAlign = Zaldaren.DataModel.Enums.TextAlign;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Design.DataModel.Shapes
{
	[Serializable]
	internal sealed class PlaceholderDefaults :
		ModelItem<PlaceholderDefaultsModel>,
		IPlaceholderDefaults 
	{


		internal const string SerializationName = "defaults";

		/// <summary>
		/// Marks the font style as unset. All four flags set together is read as "inherit", so a
		/// real style with every flag on cannot be stored here.
		/// </summary>
		private const FontStyle FontStyleNotSet = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline |
													FontStyle.Strikeout;

		/// <summary>
		/// Keys of the serialized entries. SetObjectData matches incoming entries against these
		/// names.
		/// </summary>
		private const string DefaultFontNamePropertyName = "defaultfontname";

		private const string DefaultFontSizePropertyName = "defaultfontsize";

		private const string DefaultFontStylePropertyName = "defaultfontstyle";

		private const string DefaultCapitalizationTypePropertyName = "defaultCapType";

		private const string DefaultForeColorPropertyName = "defaultforecolor";

		/// <summary>
		/// Only read by the legacy loader, as a fallback when neither separate alignment was found.
		/// </summary>
		private const string DefaultContentAlignPropertyName = "defaultcontentalign";

		private const string DefaultHorizontalAlignPropertyName = "defaulthorizontalalign";

		private const string DefaultVerticalAlignPropertyName = "defaultverticalalign";

		private const string DefaultTextDirectionPropertyName = "defaulttextdirection";

		private const string DefaultTextShadowPropertyName = "defaulttextshadow";

		private const string DefaultTextStylePropertyName = "defaulttextstyle";

		private const string DefaultZoomPropertyName = "defaultZoom";

		private const string DefaultLineSpacingPropertyName = "DefaultLineSpacing";

		private const string DefaultLineSpacingRulePropertyName = "DefaultLineSpacingRule";

		private const string DefaultFirstLineMarginPropertyName = "DefaultFirstLineMargin";
		private const string DefaultLeadingMarginPropertyName   = "DefaultLeadingMargin";

		private const string DefaultSpacingBeforePropertyName = "DefaultSpacingBefore";

		private const string DefaultSpacingAfterPropertyName = "DefaultSpacingAfter";


		/// <summary>
		/// Undo transaction names passed to AddHistory by the matching setters.
		/// </summary>
		private const string FontNameTransactionName = "Font";

		private const string FontSizeTransactionName = "Font Size";

		private const string FontStyleTransactionName = "Font Style";

		private const string FontColorTransactionName = "Font Color";

		private const string AlignmentTransactionName = "Alignment";

		/// <summary>
		/// Cache of the TextStyleRef built from Model.TextStyleKey. It is cleared whenever the key
		/// is reset.
		/// </summary>
		private ITextStyleRef defaultTextStyleRef;

		/// <summary>
		/// Cache of the ThemeColor wrapping Model.ForeColor. The nested explicit-defaults class
		/// reads and fills it too, and OnModelChanged and SetDefaultForeColor clear it.
		/// </summary>
		public ThemeColor? defaultForeColor;

		private IExplicitPlaceholderDefaults explicitDefaults;

		/// <summary>
		/// Snapshot taken by the outermost BeginLivePreview call and restored when the nesting
		/// count returns to zero.
		/// </summary>
		private IHistoryState liveState;

		private int livePreviewCount;

		/// <summary>
		/// True only when a parent exists, no text style key is stored here and the parent has no
		/// default text style either, because DefaultTextStyle falls back to the parent's style
		/// when the key is empty. Only then is a new value compared with the parent's value before
		/// storing it.
		/// </summary>
		private bool ShouldCheckMatchingBaseProperty =>
			BaseProperties != null && DefaultTextStyle is null;

		/// <summary>
		/// Null when there is no parent, which makes every theme comparison below evaluate to
		/// false.
		/// </summary>
		private ITextStyle PlaceholderThemeTextStyle =>
			BaseProperties?.PlaceholderThemeTextStyle;

		private ITextStyleSpanStyle PlaceholderThemeBaseSpanStyle =>
			PlaceholderThemeTextStyle?.BlockStyle.BaseSpanStyle;

		public void ResetDefaultFontName()
		{
			Model.FontName = null;
		}

		public void ResetDefaultTextStyle()
		{
			Model.TextStyleKey = null;
			defaultTextStyleRef = null;
		}

		public void ResetDefaultFontSize()
		{
			// Zero is the "unset" size. The getters treat anything within 1e-05 of zero as unset.
			Model.FontSize = 0;
		}

		public void ResetDefaultFontStyle()
		{
			// Restores the unset marker described at FontStyleNotSet.
			Model.FontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout;
		}

		public void ResetDefaultCapitalizationType()
		{
			Model.CapitalizationType = CapitalizationType.Unknown;
		}

		public void ResetDefaultForeColor()
		{
			// Returns early when already empty, so the cached colour is left as it is.
			if (Model.ForeColor.IsEmpty == true)
			{
				return;
			}

			// Stores a clone of the empty theme colour model rather than null, so the IsEmpty
			// checks on Model.ForeColor keep working.
			Model.ForeColor = ThemeColor.Empty.Model.Clone<PlaceholderDefaultsForeColorModel>(true);
			defaultForeColor = null;
		}

		public void ResetDefaultVerticalAlign()
		{
			Model.VerticalAlign = VerticalAlign.Unknown;
		}

		public void ResetDefaultAlign()
		{
			Model.VerticalAlign = VerticalAlign.Unknown;
			Model.HorizontalAlign = HorizontalAlign.Unknown;
		}

		public void ResetDefaultHorizontalAlign()
		{
			Model.HorizontalAlign = HorizontalAlign.Unknown;
		}

		public void ResetDefaultTextShadow()
		{
			Model.TextShadow = BoolState.Unknown;
		}

		public void ResetDefaultTextDirection()
		{
			Model.TextDirection = TextDirection.Unknown;
		}

		/// <summary>
		/// Null means unset for each of these four values, so their getters fall back to the parent
		/// again.
		/// </summary>
		private void ResetDefaultSpacing()
		{
			Model.LineSpacing =  null;
			Model.LineSpacingRule =  null;
			Model.SpacingBefore =  null;
			Model.SpacingAfter =  null;
		}

		private void ResetDefaultMargins()
		{
			Model.FirstLineMargin = null;

			Model.LeadingMargin = null;
		}

		/// <summary>
		/// Returns every value except Zoom to its unset marker. No history is recorded here,
		/// because none of the Reset methods call AddHistory.
		/// </summary>
		public void Reset()
		{
			ResetDefaultAlign();
			ResetDefaultFontName();
			ResetDefaultTextStyle();
			ResetDefaultFontSize();
			ResetDefaultFontStyle();
			ResetDefaultCapitalizationType();
			ResetDefaultForeColor();
			ResetDefaultHorizontalAlign();
			ResetDefaultVerticalAlign();
			ResetDefaultTextDirection();
			ResetDefaultTextShadow();
			ResetDefaultSpacing();
			ResetDefaultMargins();
		}

		public string GetDefaultFontName()
		{
			// Uses the parent's GetDefaultFontName method, while the DefaultFontName property
			// falls back to the parent's property.
			if (string.IsNullOrEmpty(Model.FontName) && BaseProperties != null)
			{
				return BaseProperties.GetDefaultFontName();
			}

			return Model.FontName;
		}

		public void BeginLivePreview()
		{
			// Only the outermost of nested preview calls takes the snapshot. Inner calls just
			// raise the count, so the state restored at the end is the one from before any preview
			// began.
			if (livePreviewCount == 0)
			{
				liveState = Save();
			}

			Interlocked.Increment(ref livePreviewCount);
		}

		public void EndLivePreview()
		{
			// The state is restored only when the last nested preview ends. Undo registration is
			// turned off while restoring so the preview leaves no undo steps.
			if (Interlocked.Decrement(ref livePreviewCount) == 0 && liveState != null)
			{
				using (ProjectProvider.Current?.UndoManager?.DisableUndoRegistration())
				{
					Restore(liveState);
					// Child states are restored after this object's own state, each through the
					// same Restore method.
					liveState.ChildStates.ForEach(Restore);
				}

				// The snapshot is disposed and cleared so a later BeginLivePreview takes a new
				// one.
				liveState.Dispose();
				liveState = null;
			}
		}

		public bool LivePreviewing
		{
			get { return livePreviewCount > 0; }
		}

		#region IPlaceholderDefaults Members

		private  ITextStyleRef DefaultTextStyleRef
		{
			get
			{
				// The ref is built lazily from the stored key and cached. ResetDefaultTextStyle
				// clears both the key and this cache.
				if (defaultTextStyleRef  == null &&  string.IsNullOrEmpty(Model.TextStyleKey) == false )
				{
					defaultTextStyleRef = new TextStyleRef(Model.TextStyleKey);
				}

				return defaultTextStyleRef;
			}
		}

		public ITextStyleRef DefaultTextStyle
		{
			get
			{
				// An empty key means no own style, so the parent's style is returned whenever a
				// parent exists.
				if (BaseProperties != null && string.IsNullOrEmpty(Model.TextStyleKey))
				{
					return BaseProperties.DefaultTextStyle;
				}

				return DefaultTextStyleRef;
			}
			set
			{
				// Compares with the own stored ref, not with the inherited style returned by the
				// getter.
				if (DefaultTextStyleRef != value)
				{
					// History is added before the match check, so a set that ends as a reset is
					// still recorded as one undo step.
					AddHistory(Properties.Resources.ApplyTextStyleCommandTransactionName);

					// A value equal to the parent's style is not stored. The key is cleared, so
					// the style keeps following the parent.
					if (ShouldCheckMatchingBaseProperty && Equals(BaseProperties.DefaultTextStyle, value))
					{
						ResetDefaultTextStyle();
						return;
					}

					// A null value clears the key. The ref is cached directly, so the getter does
					// not rebuild it from the key.
					Model.TextStyleKey = value?.UniqueKey;
					defaultTextStyleRef = value;
				}
			}
		}

		public string DefaultFontName
		{
			get
			{
				if (string.IsNullOrEmpty(Model.FontName) && BaseProperties != null)
				{
					return BaseProperties.DefaultFontName;
				}

				return Model.FontName;
			}
			set
			{
				// Theme markers are stripped first, so the comparison and the stored name both use
				// the plain font name.
				value = CleanFont(value);

				if ((string)Model.FontName != value)
				{
					AddHistory(FontNameTransactionName);

					// Reset when the plain name equals the parent's cleaned default name, or the
					// font family of the placeholder theme's base span style. Both comparisons
					// ignore case.
					if ((ShouldCheckMatchingBaseProperty   && 
					    CleanFont(BaseProperties.DefaultFontName).Equals(value, StringComparison.OrdinalIgnoreCase)) ||
					    ( PlaceholderThemeBaseSpanStyle?.FontFamily?.Equals(value, StringComparison.OrdinalIgnoreCase) ?? false))
					{
						ResetDefaultFontName();
						return;
					}

					Model.FontName = value;
				}
			}
		}

		internal static string CleanFont(string fontName)
		{
			return ThemeFontNames.CreateFontNameWithoutTheme(fontName);
		}

		public float GetDefaultFontSize()
		{
			// Sizes within 1e-05 of zero count as unset and are read from the parent.
			if (FloatingPointHelper.Equal(Model.FontSize, 0, 1e-05) && BaseProperties != null)
			{
				return BaseProperties.GetDefaultFontSize();
			}

			return Model.FontSize;
		}

		public void SetDefaultFontSize(float scaledFontSize)
		{
			var value = scaledFontSize;

			// Changes smaller than 1e-05 are ignored. For example, with 12 stored, setting
			// 12.000001 records no history and changes nothing.
			if (FloatingPointHelper.NotEqual(Model.FontSize, value, 1e-05))
			{
				AddHistory(FontSizeTransactionName);

				// Unlike the change test above, these matches use exact float equality. If the
				// size equals the parent's or the theme's size, the own size is cleared to zero.
				if ((ShouldCheckMatchingBaseProperty      && (BaseProperties.GetDefaultFontSize() == scaledFontSize)) ||
					(PlaceholderThemeBaseSpanStyle?.FontSize == scaledFontSize))
				{
					ResetDefaultFontSize();
					return;
				}

				Model.FontSize = value;
			}
		}

		public void ScaleDefaultFontSize(float scale)
		{
			// An unset size is scaled on the parent instead. For example, an own size of 12 with
			// scale 1.5 becomes 18.
			if (Model.FontSize == 0 && BaseProperties != null)
			{
				BaseProperties.ScaleDefaultFontSize(scale);
			}
			else
			{
				Model.FontSize *= scale;
			}
		}

		public void ScaleDefaultSpacingBefore(float scale)
		{
			// SpacingBefore is nullable. A null value is not equal to 0, so unset spacing takes
			// the else branch, where lifted multiplication leaves it null.
			if (Model.SpacingBefore == 0 && BaseProperties != null)
			{
				BaseProperties.ScaleDefaultSpacingBefore(scale);
			}
			else
			{
				Model.SpacingBefore *= scale;
			}
		}

		public void ScaleDefaultSpacingAfter(float scale)
		{
			if (Model.SpacingAfter == 0 && BaseProperties != null)
			{
				BaseProperties.ScaleDefaultSpacingAfter(scale);
			}
			else
			{
				Model.SpacingAfter *= scale;
			}
		}

		public void ScaleDefaultLineSpacing(float scale)
		{
			if (Model.LineSpacing == 0 && BaseProperties != null)
			{
				BaseProperties.ScaleDefaultLineSpacing(scale);
			}
			else if ((Model.LineSpacingRule.HasValue ? Model.LineSpacingRule.Value : (LineSpacingRule?)null).IsScalable())
			{
				Model.LineSpacing *= scale;
			}
		}

		public void ScaleDefaultFirstLineMargin(float scale)
		{
			if (Model.FirstLineMargin == 0 && BaseProperties != null)
			{
				BaseProperties.ScaleDefaultFirstLineMargin(scale);
			}

			Model.FirstLineMargin *= scale;
		}

		public void ScaleDefaultLeadingMargin(float scale)
		{
			if (Model.LeadingMargin == 0 && BaseProperties != null)
			{
				BaseProperties.ScaleDefaultLeadingMargin(scale);
			}

			Model.LeadingMargin *= scale;
		}


		public FontStyle DefaultFontStyle
		{
			get
			{
				// The four-flag marker means unset, so the parent's style is returned.
				if (Model.FontStyle == (FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout)
				    && BaseProperties != null)
				{
					return BaseProperties.DefaultFontStyle;
				}
				return Model.FontStyle;
			}
			set
			{
				if (Model.FontStyle != value)
				{
					AddHistory(FontStyleTransactionName);
					
					// Compares each of the four flags with the theme's base span style. For
					// example, Bold alone matches a theme that is bold but not italic, struck out
					// or underlined.
					bool MatchesTheme(FontStyle fontStyle)
					{
						return PlaceholderThemeBaseSpanStyle != null && 
						       fontStyle.HasFlag(FontStyle.Bold)      == PlaceholderThemeBaseSpanStyle.FontIsBold       &&
						       fontStyle.HasFlag(FontStyle.Italic)    == PlaceholderThemeBaseSpanStyle.FontIsItalic     &&
						       fontStyle.HasFlag(FontStyle.Strikeout) == PlaceholderThemeBaseSpanStyle.FontIsStrikeout  &&
						       fontStyle.HasFlag(FontStyle.Underline) == PlaceholderThemeBaseSpanStyle.FontIsUnderline;
					}

					// A style equal to the parent's or the theme's is stored as the unset marker
					// instead.
					if ((ShouldCheckMatchingBaseProperty && value.Equals(BaseProperties.DefaultFontStyle)) || MatchesTheme(value))
					{
						ResetDefaultFontStyle();
						return;
					}

					Model.FontStyle = value;
				}
			}
		}

		public CapitalizationType DefaultCapitalizationType
		{
			get
			{
				// Unknown means unset, so the parent's value is returned.
				if (Model.CapitalizationType == CapitalizationType.Unknown && BaseProperties != null)
				{
					return BaseProperties.DefaultCapitalizationType;
				}
				return Model.CapitalizationType;
			}
			set
			{
				if (Model.CapitalizationType != value)
				{
					// Reset happens when the theme is all upper and the value is All.
					if ((ShouldCheckMatchingBaseProperty && value.Equals(BaseProperties.DefaultCapitalizationType)) ||
					    (PlaceholderThemeBaseSpanStyle?.DisplayCase == TextCase.AllUpper && value == CapitalizationType.All))
					{
						ResetDefaultCapitalizationType();
						return;
					}

					Model.CapitalizationType = value;
				}
			}
		}

		private void SetDefaultForeColor(ThemeColor? newColor)
		{
			// A null colour stores null in the model. The cache is cleared so the getter wraps the
			// new model next time.
			Model.ForeColor = newColor?.Model.Clone<PlaceholderDefaultsForeColorModel>(true);
			defaultForeColor = null;
		}

		public ThemeColor DefaultForeColor
		{
			get
			{
				// An empty model colour means unset and defers to the parent.
				if (Model.ForeColor.IsEmpty == true && BaseProperties != null)
				{
					return BaseProperties.DefaultForeColor;
				}

				// Wraps the model colour once and then reuses the cache until the model or the
				// colour changes.
				if (defaultForeColor.HasValue == false)
				{
					defaultForeColor = new ThemeColor(Model.ForeColor);
				}

				return defaultForeColor?? ThemeColor.Empty;
			}
			set
			{
				// The comparison is against the cached color, not the model. Setting a new color
				// writes Model.ForeColor and clears the cache, as OnModelChanged also does.
				if (defaultForeColor != value)
				{
					AddHistory(FontColorTransactionName);

					if (ShouldCheckMatchingBaseProperty && BaseProperties.DefaultForeColor == value)
					{
						ResetDefaultForeColor();
						return;
					}
					
					// Converts to a text colour to compare with the theme's base span foreground.
					// A match clears the own colour instead of storing it.
					if (PlaceholderThemeBaseSpanStyle?.ForegroundColor?.Equals((Zaldaren.Model.Text.TextColor)value) ?? false)
					{
						ResetDefaultForeColor();
						return;
					}

					SetDefaultForeColor(value);
				}
			}
		}

		public Zaldaren.DataModel.Enums.VerticalAlign DefaultVerticalAlign
		{
			get
			{
				if (Model.VerticalAlign == VerticalAlign.Unknown && BaseProperties != null)
				{
					return BaseProperties.DefaultVerticalAlign;
				}
				return Model.VerticalAlign;
			}
			set
			{
				if (Model.VerticalAlign != value)
				{
					// Only the parent's value is compared here. No theme check and no history step
					// are made for vertical alignment.
					if (BaseProperties != null)
					{
						if (value.Equals(BaseProperties.DefaultVerticalAlign))
						{
							ResetDefaultVerticalAlign();
							return;
						}
					}
					Model.VerticalAlign = value;
				}
			}
		}

		public Zaldaren.DataModel.Enums.HorizontalAlign DefaultHorizontalAlign
		{
			get
			{
				if (Model.HorizontalAlign == HorizontalAlign.Unknown && BaseProperties != null)
				{
					return BaseProperties.DefaultHorizontalAlign;
				}
				return Model.HorizontalAlign;
			}
			set
			{
				if (Model.HorizontalAlign != value)
				{
					AddHistory(AlignmentTransactionName);

					// Also resets when the theme's block justification equals the value converted
					// by ToTextAlign.
					if ((ShouldCheckMatchingBaseProperty && value.Equals(BaseProperties.DefaultHorizontalAlign)) ||
					    (PlaceholderThemeTextStyle?.BlockStyle.Justification == value.ToTextAlign()))
					{
						ResetDefaultHorizontalAlign();
						return;
					}

					Model.HorizontalAlign = value;
				}
			}
		}

	    public Zaldaren.DataModel.Enums.TextDirection DefaultTextDirection
		{
			get
			{
				if (Model.TextDirection == TextDirection.Unknown && BaseProperties != null)
				{
					return BaseProperties.DefaultTextDirection;
				}
				return Model.TextDirection;
			}
			set
			{
				if (Model.TextDirection != value)
				{
					if (BaseProperties != null)
					{
						if (value.Equals(BaseProperties.DefaultTextDirection))
						{
							ResetDefaultTextDirection();
							return;
						}
					}
					Model.TextDirection = value;
				}
			}
		}

		public bool DefaultTextShadow
		{
			get
			{
				// The stored tri-state maps Unknown to "inherit", True to true and False to false.
				if (Model.TextShadow == BoolState.Unknown && BaseProperties != null)
				{
					return BaseProperties.DefaultTextShadow;
				}
				return Model.TextShadow == BoolState.True;
			}
			set
			{
				// Compares with the effective value, own or inherited. For example, with a parent
				// of true and nothing stored, setting true changes nothing.
				if (DefaultTextShadow != value)
				{
					if (BaseProperties != null && BaseProperties.DefaultTextShadow == value)
					{
						ResetDefaultTextShadow();
						return;
					}
					Model.TextShadow = value ? BoolState.True : BoolState.False;
				}
			}
		}

		public float DefaultLineSpacing
		{
			get
			{
				// With a parent, an unset spacing is read from it. Without one, the getter writes
				// the block-style default into the model and returns that value.
				if (Model.LineSpacing == null && BaseProperties != null)
				{
					return BaseProperties.DefaultLineSpacing;
				}
				if (Model.LineSpacing == null)
				{
					Model.LineSpacing  = BlockStyles.DefaultBase.LineSpacing.Value;
				}
				return Model.LineSpacing.Value;
			}
			set
			{
				// Exact and minimum spacing are stored divided by the document scale factor. For
				// example, with factor 2, setting 24 stores 12, and the explicit getter multiplies
				// it back to 24. Other rules are stored unchanged.
				Model.LineSpacing = DefaultLineSpacingRule == LineSpacingRule.Exactly ||
				                    DefaultLineSpacingRule == LineSpacingRule.Minimum
					                    ? GetScaledValue(value)
					                    : value;
			}
		}

		public LineSpacingRule DefaultLineSpacingRule
		{
			get
			{
				if (Model.LineSpacingRule == null && BaseProperties != null)
				{
					return BaseProperties.DefaultLineSpacingRule;
				}
				if (Model.LineSpacingRule == null)
				{
					Model.LineSpacingRule  = BlockStyles.DefaultBase.LineSpacingRule.Value;
				}
				return Model.LineSpacingRule.Value;
			}
			set { Model.LineSpacingRule = value; }
		}

		public float DefaultFirstLineMargin
		{
			get
			{
				if (Model.FirstLineMargin == null && BaseProperties != null)
				{
					return BaseProperties.DefaultFirstLineMargin;
				}
				if (Model.FirstLineMargin == null)
				{
					Model.FirstLineMargin  = BlockStyles.DefaultBase.FirstLineMargin.Value;
				}
				return Model.FirstLineMargin.Value;
			}
			// Margins and paragraph spacing are stored divided by the document scale factor, and
			// the explicit getters multiply them back.
			set { Model.FirstLineMargin = GetScaledValue(value); }
		}

		public float DefaultLeadingMargin
		{
			get
			{
				if (Model.LeadingMargin == null && BaseProperties != null)
				{
					return BaseProperties.DefaultLeadingMargin;
				}
				if (Model.LeadingMargin == null)
				{
					Model.LeadingMargin  = BlockStyles.DefaultBase.LeadingMargin.Value;
				}
				return Model.LeadingMargin.Value;
			}
			set { Model.LeadingMargin = GetScaledValue(value); }
		}

		public float DefaultSpacingBefore
		{
			get
			{
				if (Model.SpacingBefore == null && BaseProperties != null)
				{
					return BaseProperties.DefaultSpacingBefore;
				}
				if (Model.SpacingBefore == null)
				{
					Model.SpacingBefore  = BlockStyles.DefaultBase.SpacingBefore.Value;
				}
				return Model.SpacingBefore.Value;
			}
			set { Model.SpacingBefore = GetScaledValue(value); }
		}

		public float DefaultSpacingAfter
		{
			get
			{
				if (Model.SpacingAfter == null && BaseProperties != null)
				{
					return BaseProperties.DefaultSpacingAfter;
				}
				if (Model.SpacingAfter == null)
				{
					Model.SpacingAfter  = BlockStyles.DefaultBase.SpacingAfter.Value;
				}
				return Model.SpacingAfter.Value;
			}
			set { Model.SpacingAfter = GetScaledValue(value); }
		}

		public bool DefaultZoom
		{
			get
			{
				return Model.Zoom;
			}
			set
			{
				Model.Zoom = value;
			}
		}

		private float GetScaledValue(float value)
		{
			// Division binds tighter than ??. Without a parent the nullable factor makes the
			// quotient null and the value is returned as given. For example, with factor 2, 24
			// becomes 12.
			return value / BaseProperties?.DocumentScaleFactor ?? value;
		}

		public void AddHistory(string transactionName)
		{
			BaseProperties.AddHistory(transactionName);
		}

		public IPlaceholderBaseProperties BaseProperties { get; set; }

		public IExplicitPlaceholderDefaults ExplicitDefaults
		{
			// Created on first use and kept, so every caller shares the one wrapper around this
			// object.
			get { return explicitDefaults ?? (explicitDefaults = new ExplicitPlaceholderDefaults(this)); }
		}

		#endregion

		public PlaceholderDefaults(IPlaceholderBaseProperties baseProperties, PlaceholderDefaultsModel model)
			: base(model)
		{
			BaseProperties = baseProperties;
		}

		public PlaceholderDefaults(PlaceholderDefaultsModel model)
			: base(model)
		{
		}

		/// <summary>
		/// Used by deserialization. BaseProperties stays unset until assigned later.
		/// </summary>
		public PlaceholderDefaults(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void OnModelChanged()
		{
			base.OnModelChanged();
			// Drops the cached colour so the next read wraps the new model colour.
			defaultForeColor = null;
		}

		public ISet<string> ManifestFeatureNames => Model.GetAllManifestFeatureNames();

		public IHistoryState Save()
		{
			return HistoryState.FromISerializable(this, true, false);
		}

		/// <summary>
		/// Passes the history state as the streaming context's additional data and reloads this
		/// object's values from the saved SerializationInfo.
		/// </summary>
		public void Restore(IHistoryState state)
		{
			var context = new StreamingContext(StreamingContextStates.Other, state);
			SetObjectData(state.Info, context);
		}

		protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Each entry is handed to the per-entry reader, which ignores names it does not know.
			var c = Serialization.GetConverter(info);
			var e = info.GetEnumerator();
			while (e.MoveNext())
			{
				LegacySetObjectData(e.Current, c, context);
			}

			// The older combined alignment is used only when neither separate alignment was read.
			// The value -1 means the entry is absent.
			if (Model.HorizontalAlign == HorizontalAlign.Unknown && Model.VerticalAlign == VerticalAlign.Unknown)
			{
				var contentAlign = Serialization.TryGetValue(info, DefaultContentAlignPropertyName, (ContentAlignment) (-1));
				if (contentAlign != (ContentAlignment) (-1))
				{
					var isTop = (contentAlign == ContentAlignment.TopLeft ||
					             contentAlign == ContentAlignment.TopCenter ||
					             contentAlign == ContentAlignment.TopRight);

					var isMiddle = (contentAlign == ContentAlignment.MiddleLeft ||
					                contentAlign == ContentAlignment.MiddleCenter ||
					                contentAlign == ContentAlignment.MiddleRight);

					var isLeft = (contentAlign == ContentAlignment.TopLeft ||
					              contentAlign == ContentAlignment.MiddleLeft ||
					              contentAlign == ContentAlignment.BottomLeft);

					var isCenter = (contentAlign == ContentAlignment.TopCenter ||
					                contentAlign == ContentAlignment.MiddleCenter ||
					                contentAlign == ContentAlignment.BottomCenter);

					// The top row maps to Top and the middle row to Middle; all others map to
					// Bottom. The left column maps to Left and the centre column to Center; all
					// others map to Right. For example, MiddleRight gives Middle and Right, and
					// BottomCenter gives Bottom and Center.
					Model.VerticalAlign = isTop ? Zaldaren.DataModel.Enums.VerticalAlign.Top : isMiddle ? Zaldaren.DataModel.Enums.VerticalAlign.Middle : Zaldaren.DataModel.Enums.VerticalAlign.Bottom;
					Model.HorizontalAlign = isLeft
						                    ? Zaldaren.DataModel.Enums.HorizontalAlign.Left
						                    : isCenter ? Zaldaren.DataModel.Enums.HorizontalAlign.Center : Zaldaren.DataModel.Enums.HorizontalAlign.Right;          
				}
			}
		}

		protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			return SetObjectData(entry, c, context);
		}

		/// <summary>
		/// Tries the entry against each known name in turn and returns true at the first match. It
		/// returns false when the name is not recognised.
		/// </summary>
		internal bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			object value;
			// Creates an empty StringValue in the model first when no font name exists yet, so the
			// reader has a target.
			if (Serialization.GetString(entry, c, DefaultFontNamePropertyName, Model.FontName ?? (Model.FontName = new StringValue())))
			{
				return true;
			}
			if (Serialization.GetSingle(entry, c, DefaultFontSizePropertyName, Model.FontSize))
			{
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultFontStylePropertyName, Model.FontStyle))
			{
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultCapitalizationTypePropertyName, Model.CapitalizationType))
			{
				return true;
			}
			if ((value = Serialization.GetValue(entry, DefaultForeColorPropertyName)) != null)
			{
				// Goes through SetDefaultForeColor so the cached colour is cleared along with the
				// model value.
				SetDefaultForeColor((ThemeColor) value);
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultHorizontalAlignPropertyName, Model.HorizontalAlign))
			{
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultVerticalAlignPropertyName, Model.VerticalAlign))
			{
				return true;
			}
			if (Serialization.GetBoolean(entry, c, DefaultZoomPropertyName, Model.Zoom))
			{
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultTextDirectionPropertyName, Model.TextDirection))
			{
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultTextShadowPropertyName, Model.TextShadow))
			{
				return true;
			}
			if (Serialization.GetSingle(entry, c, DefaultLineSpacingPropertyName, Model.LineSpacing))
			{
				return true;
			}
			if (Serialization.GetEnumValue(entry, DefaultLineSpacingRulePropertyName, Model.LineSpacingRule))
			{
				return true;
			}
			if (Serialization.GetSingle(entry, c, DefaultFirstLineMarginPropertyName, Model.FirstLineMargin))
			{
				return true;
			}
			if (Serialization.GetSingle(entry, c, DefaultLeadingMarginPropertyName, Model.LeadingMargin))
			{
				return true;
			}
			if (Serialization.GetSingle(entry, c, DefaultSpacingBeforePropertyName, Model.SpacingBefore))
			{
				return true;
			}
			var v = string.Empty;
			if (Serialization.GetString(entry, c, DefaultTextStylePropertyName, ref v))
			{
				// An empty stored string becomes a null key, which means no own text style.
				Model.TextStyleKey = string.IsNullOrEmpty(v) ? null : (StringValue)v;
				return true;
			}
			if (Serialization.GetSingle(entry, c, DefaultSpacingAfterPropertyName, Model.SpacingAfter))
			{
				return true;
			}
			return false;
		}

		#region Implementation of IExplicitPlaceholderDefaults

		/// <summary>
		/// Reports only values that were set explicitly, here or on the parent placeholder, as
		/// nullable results. Null means nothing was set. Unlike the outer getters, it never falls
		/// back to the parent's inherited defaults or to block-style defaults.
		/// </summary>
		private sealed class ExplicitPlaceholderDefaults : IExplicitPlaceholderDefaults
		{
			private readonly PlaceholderDefaults placeholderDefaults;

			public ITextStyleRef DefaultTextStyle
			{
				get
				{
					// Uses the own cached ref, not DefaultTextStyle, so an inherited style does
					// not count as explicit here.
					return placeholderDefaults.DefaultTextStyleRef ??
					       BaseDefaults?.DefaultTextStyle;
				}
			}

			public string DefaultFontName
			{
				get
				{
					if (string.IsNullOrEmpty(placeholderDefaults.Model.FontName) == false)
					{
						return placeholderDefaults.Model.FontName.Value;
					}

					return BaseDefaults?.DefaultFontName;
				}
			}

			public float? DefaultFontSize
			{
				get
				{
					if (FloatingPointHelper.Equal(placeholderDefaults.Model.FontSize, 0, 1e-05) == false)
					{
						// Own sizes are stored unscaled and multiplied by the document scale
						// factor here, which is 1 without a parent.
						return placeholderDefaults.Model.FontSize * (placeholderDefaults.BaseProperties?.DocumentScaleFactor ?? 1f);
					}

					return BaseDefaults?.DefaultFontSize;
				}
			}

			public FontStyle? DefaultFontStyle
			{
				get
				{
					if (placeholderDefaults.Model.FontStyle != (FontStyle.Bold | FontStyle.Italic | FontStyle.Underline
					                                            | FontStyle.Strikeout))
					{
						return placeholderDefaults.Model.FontStyle;
					}
					return BaseDefaults?.DefaultFontStyle;
				}
			}

			public Zaldaren.DataModel.Enums.CapitalizationType? DefaultCapitalizationType
			{
				get
				{
					if (placeholderDefaults.Model.CapitalizationType != CapitalizationType.Unknown)
					{
						return placeholderDefaults.Model.CapitalizationType;
					}
					return BaseDefaults?.DefaultCapitalizationType;
				}
			}

			public ThemeColor? DefaultForeColor
			{
				get
				{
					if (placeholderDefaults.Model.ForeColor.IsEmpty == false)
					{
						// Fills the outer object's colour cache, so both getters share one
						// wrapper.
						return placeholderDefaults.defaultForeColor ??
						       (placeholderDefaults.defaultForeColor =
							       new ThemeColor(placeholderDefaults.Model.ForeColor));
					}
					return BaseDefaults?.DefaultForeColor;
				}
			}

			public Zaldaren.DataModel.Enums.VerticalAlign? DefaultVerticalAlign
			{
				get
				{
					if (placeholderDefaults.Model.VerticalAlign != VerticalAlign.Unknown)
					{
						return placeholderDefaults.Model.VerticalAlign;
					}
					return BaseDefaults?.DefaultVerticalAlign;
				}
			}

			public Zaldaren.DataModel.Enums.HorizontalAlign? DefaultHorizontalAlign
			{
				get
				{
					if (placeholderDefaults.Model.HorizontalAlign != HorizontalAlign.Unknown)
					{
						return placeholderDefaults.Model.HorizontalAlign;
					}
					return BaseDefaults?.DefaultHorizontalAlign;
				}
			}

			public Zaldaren.DataModel.Enums.TextDirection? DefaultTextDirection
			{
				get
				{
					if (placeholderDefaults.Model.TextDirection != TextDirection.Unknown)
					{
						return placeholderDefaults.Model.TextDirection;
					}
					return BaseDefaults?.DefaultTextDirection;
				}
			}

			public bool? DefaultTextShadow
			{
				get
				{
					if (placeholderDefaults.Model.TextShadow != BoolState.Unknown)
					{
						return placeholderDefaults.Model.TextShadow == BoolState.True;
					}
					return BaseDefaults?.DefaultTextShadow;
				}
			}

			public float? DefaultLineSpacing
			{
				get
				{
					// A null stored spacing gives a null product, so ?? falls through to the
					// parent's explicit spacing.
					return (placeholderDefaults.Model.LineSpacing * LineSpacingScaleFactor)
					       ?? BaseDefaults?.DefaultLineSpacing;
				}
			}

			public LineSpacingRule? DefaultLineSpacingRule
			{
				get
				{
					return placeholderDefaults.Model.LineSpacingRule?? BaseDefaults?.DefaultLineSpacingRule;
				}
			}

			public float? DefaultFirstLineMargin
			{
				get
				{
					return (placeholderDefaults.Model.FirstLineMargin * DocumentScaleFactor)
					       ?? BaseDefaults?.DefaultFirstLineMargin;
				}
			}
			
			public float? DefaultLeadingMargin
			{
				get
				{
					return (placeholderDefaults.Model.LeadingMargin * DocumentScaleFactor)
					       ?? BaseDefaults?.DefaultLeadingMargin;
				}
			}

			public float? DefaultSpacingBefore
			{
				get
				{
					return (placeholderDefaults.Model.SpacingBefore * DocumentScaleFactor)
					       ?? BaseDefaults?.DefaultSpacingBefore;
				}
			}

			public float? DefaultSpacingAfter
			{
				get
				{
					return (placeholderDefaults.Model.SpacingAfter * DocumentScaleFactor)
					       ?? BaseDefaults?.DefaultSpacingAfter;
				}
			}
			
			private IExplicitPlaceholderDefaults BaseDefaults
			{
				get
				{
					// Null styles are compared as the normal style, so two unset styles match. The
					// function never actually returns null.
					bool? StylesMatch(ITextStyleRef baseStyle,
					                  ITextStyleRef parentStyle)
					{
						return (baseStyle ?? BaseSpanStyle.NormalStyleRef)
						  .Equals(   (parentStyle ?? BaseSpanStyle.NormalStyleRef));
					}

					// A non-layout placeholder whose text style differs from the parent's explicit
					// text style inherits no explicit values. For example, a style of A against a
					// parent style of B yields null, while a layout placeholder uses its parent's
					// defaults in every case.
					return placeholderDefaults.BaseProperties?.IsLayoutPlaceholder == false &&
					       StylesMatch(placeholderDefaults.BaseProperties?.DefaultTextStyle,
					                   placeholderDefaults.BaseProperties?
					                                      .ParentPlaceholderExplicitDefaults?
					                                      .DefaultTextStyle) == false
						       ? null
						       : placeholderDefaults.BaseProperties?.ParentPlaceholderExplicitDefaults;
				}
			}

			private float DocumentScaleFactor =>
				placeholderDefaults.BaseProperties?.DocumentScaleFactor ?? 1f;

			private float LineSpacingScaleFactor
			{
				get
				{
					// Only exact and minimum spacing are scaled, matching the division in
					// DefaultLineSpacing's setter. The rule may come from the parent's explicit
					// defaults.
					return DefaultLineSpacingRule == LineSpacingRule.Exactly ||
					       DefaultLineSpacingRule == LineSpacingRule.Minimum
						       ? DocumentScaleFactor
						       : 1;
				}
			}

			public ExplicitPlaceholderDefaults(PlaceholderDefaults placeholderDefaults)
			{
				this.placeholderDefaults = placeholderDefaults;
			}
		}

		#endregion
	}
}
