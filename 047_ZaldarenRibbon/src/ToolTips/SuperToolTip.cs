/*
 * Holds the content of a rich tooltip and lays it out and paints it: a feature name with an
 * optional shortcut, a description, an image and a help line. Measure computes the total size and
 * caches the title and body heights in fields. DrawForeground reuses those cached heights, so
 * Measure must run with the same font and direction before drawing. Both walk the same vertical
 * stack inside an edge padding: title, then description with the image to its left, then a divider
 * and the help line. Null text is stored as empty, and an empty feature name makes the tooltip
 * measure as Size.Empty and draw nothing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items.Specialized.Root;

namespace Zaldaren.Ribbon.ToolTips
{
	/// <summary>
	/// Represents the tooltip for a control, providing control-production access to the tooltip.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(SuperToolTipConverter))]
	[Editor(typeof(SuperToolTipEditor), typeof(UITypeEditor))]
	public class SuperToolTip
	{
		/// <summary>
		/// The setters turn null into empty, so the Length checks below never see null.
		/// </summary>
		private string featureName = "";
		private string description = "";
		private Image image;
		private Keys shortcut;
		private bool showHelp;
		/// <summary>
		/// Shared by every instance and loaded once from an embedded resource of the assembly
		/// containing RibbonRoot; its width and height drive the help line layout.
		/// </summary>
		private static Image helpImage = Image.FromStream(typeof(RibbonRoot).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.help.png"));

		/// <summary>
		/// Pixel spacings shared by Measure and DrawForeground; changing one in only one of the two
		/// methods makes the drawn content drift from the measured size.
		/// </summary>
		private const int EDGEPADDING = 3;
		private const int DESCRIPTIONHPADDING = 8;
		private const int DESCRIPTIONVPADDING = 6;
		private const int TITLEHPADDING = 3;
		private const int TITLEVPADDING = 4;
		private const int DESCRIPTIONWIDTH = 180;
		private const int HELPDIVIDER = 8;
		private const int HELPSIZE = 22;

		/// <summary>
		/// Written by Measure and read by DrawForeground; both stay zero until Measure has run
		/// once.
		/// </summary>
		private int titleHeight;
		private int bodyHeight;

		/// <summary>
		/// Initialises a new instance of the <see cref="SuperToolTip"/> class.
		/// </summary>
		/// <param name="featureName">The name of the feature that is represented by the tooltip.</param>
		public SuperToolTip(string featureName)
		{
			FeatureName = featureName;
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="SuperToolTip"/> class.
		/// </summary>
		/// <param name="featureName">The name of the feature that is represented by the tooltip.</param>
		/// <param name="description">A description of the feature that is represented by the tooltip.</param>
		/// <param name="image">An icon representing the tooltip.</param>
		/// <param name="showHelp">Whether help is shown.</param>
		public SuperToolTip(string featureName, string description) : this(featureName)
		{
			Description = description;
		}

		/// <summary>
		/// SuperToolTipConverter serializes through this constructor when a description, image or
		/// help flag is set.
		/// </summary>
		public SuperToolTip(string featureName, string description, Image image, bool showHelp) : this(featureName)
		{
			Description = description;
			Image = image;
			ShowHelp = showHelp;
		}

		internal void DrawBackground(Graphics graphics, RibbonRenderer renderer, Rectangle bounds)
		{
			renderer.DrawInformationBackground(graphics, bounds);
		}

		internal void DrawForeground(Graphics graphics, RibbonRenderer renderer, Rectangle bounds, Font font, bool rtl)
		{
			// Matches Measure, which returns Size.Empty in this case.
			if (FeatureName.Length == 0)
				return;

			using (TextFormattingInformation format = CreateTextFormat(rtl))
			{
				// Removes the edge padding that Measure added on each side.
				bounds.Inflate(-EDGEPADDING, -EDGEPADDING);

				Rectangle area;
				// With a description, the title is bold and indented by the title paddings;
				// without one it is drawn plain across the full width, matching the two branches
				// in Measure.
				if (Description.Length != 0)
				{
					area = new Rectangle(bounds.X + TITLEHPADDING, bounds.Y + TITLEVPADDING, bounds.Width - TITLEHPADDING * 2, titleHeight);
					// bounds shrinks from the top, so each later section starts below the one
					// already drawn.
					bounds.Y += TITLEVPADDING * 2 + titleHeight;
					bounds.Height -= TITLEVPADDING * 2 + titleHeight;
					using (Font fontTitle = new Font(font, FontStyle.Bold))
						IndependentText.DrawText(graphics, WorkingText, fontTitle, area, format, renderer.ColorTable.InformationText);
				}
				else
				{
					area = new Rectangle(bounds.X, bounds.Y, bounds.Width, titleHeight);
					bounds.Y += titleHeight;
					bounds.Height -= titleHeight;
					IndependentText.DrawText(graphics, WorkingText, font, area, format, renderer.ColorTable.InformationText);

				}

				if (Description.Length != 0)
				{
					// The description block is inset by its paddings, and its height is fixed to
					// the cached bodyHeight, which already covers the image height when there is
					// an image.
					Rectangle descArea = bounds;
					descArea.Inflate(-DESCRIPTIONHPADDING, -DESCRIPTIONVPADDING);
					descArea.Height = bodyHeight;
					bounds.Y += bodyHeight + DESCRIPTIONVPADDING * 2;
					bounds.Height -= bodyHeight + DESCRIPTIONVPADDING * 2;

					if (Image != null)
					{
						Rectangle imageArea = new Rectangle(descArea.X, descArea.Y, Image.Width, image.Height);
						graphics.DrawImage(Image, imageArea);
						// The text starts right of the image, with one horizontal padding between
						// them.
						descArea.X += Image.Width + DESCRIPTIONHPADDING;
						descArea.Width -= Image.Width + DESCRIPTIONHPADDING;
					}
					IndependentText.DrawText(graphics, Description, font, descArea, format, renderer.ColorTable.InformationText);
				}

				if (ShowHelp)
				{
					// The divider is two one-pixel lines, a faint dark one with a light one under
					// it, placed in the middle of the HELPDIVIDER band.
					int dividerY = bounds.Y + HELPDIVIDER / 2;
					using (Pen dividerPen1 = new Pen(Color.FromArgb(50, Color.Black)))
						graphics.DrawLine(dividerPen1, bounds.X, dividerY, bounds.Right - 1, dividerY);
					using (Pen dividerPen2 = new Pen(Color.FromArgb(250, Color.White)))
						graphics.DrawLine(dividerPen2, bounds.X, dividerY + 1, bounds.Right - 1, dividerY + 1);

					bounds.Y += HELPDIVIDER;
					bounds.Height -= HELPDIVIDER;
					bounds.Inflate(-2, 0);

					// Centres the help icon vertically in the remaining band.
					graphics.DrawImage(helpImage, new Rectangle(bounds.X, bounds.Y + bounds.Height / 2 - helpImage.Height / 2, helpImage.Width, helpImage.Height));

					// Leaves six pixels between the icon and the bold help text.
					bounds.X += helpImage.Width + 6;
					bounds.Width -= helpImage.Width + 6;
					bounds.Height -= 2;

					using (Font fontTitle = new Font(font, FontStyle.Bold))
						IndependentText.DrawText(graphics, SandRibbonLanguage.F1Directive, fontTitle, bounds, format, renderer.ColorTable.InformationText);
				}
			}
		}

		/// <summary>
		/// Returns the full pixel size, edge padding included. Example with a description but no
		/// image or help: a bold title of 100x15 and a body of 170x40 give width max(106, 186) =
		/// 186 and height 15 + 8 + 12 + 40 = 75, which becomes 192x81 after the edge padding.
		/// </summary>
		internal Size Measure(Graphics graphics, Font font, bool rtl)
		{
			if (FeatureName.Length == 0)
				return Size.Empty;

			using (TextFormattingInformation format = CreateTextFormat(rtl))
			{
				Size titleArea;
				if (Description.Length != 0)
				{
					//make titles bold
					using (Font titleFont = new Font(font, FontStyle.Bold))
						titleArea = IndependentText.MeasureText(graphics, WorkingText, titleFont, format);
					titleArea.Width += TITLEHPADDING * 2;
				}
				else
					titleArea = IndependentText.MeasureText(graphics, WorkingText, font, format);
				titleHeight = titleArea.Height;

				Size result = titleArea;

				if (Description.Length != 0)
				{
					result.Height += DESCRIPTIONHPADDING;
					result.Height += DESCRIPTIONVPADDING * 2;
					// The description wraps at DESCRIPTIONWIDTH, so long text makes the tooltip
					// taller rather than wider.
					Size bodyArea = IndependentText.MeasureText(graphics, Description, font, DESCRIPTIONWIDTH, format);
					result.Width = Math.Max(result.Width, bodyArea.Width + DESCRIPTIONHPADDING * 2);
					if (Image != null)
					{
						// The image sits beside the text and adds its width plus one padding; the
						// body is as tall as the taller of the image and the text.
						result.Width += Image.Width + DESCRIPTIONHPADDING;
						bodyHeight = Math.Max(Image.Height, bodyArea.Height);
					}
					else
						bodyHeight = bodyArea.Height;

					result.Height += bodyHeight;
				}

				if (ShowHelp)
				{
					// Reserves a fixed band for the help line, and widens the result if the icon
					// plus the bold help text would not fit.
					result.Height += HELPSIZE + HELPDIVIDER;
					using (Font titleFont = new Font(font, FontStyle.Bold))
					{
						int maxWidth = result.Width;
						int helpSpace = 10 + helpImage.Width;
						Size titleSize = IndependentText.MeasureText(graphics, SandRibbonLanguage.F1Directive, titleFont, format);
						result.Width = Math.Max(maxWidth, helpSpace + titleSize.Width);
					}
				}

				result.Width += EDGEPADDING * 2;
				result.Height += EDGEPADDING * 2;

				return result;
			}
		}

		private TextFormattingInformation CreateTextFormat(bool rtl)
		{
			// Measure and DrawForeground both use this, so text is measured and drawn with
			// identical settings.
			return TextFormattingInformation.CreateFormattingInformation(rtl, true, System.Drawing.StringAlignment.Near, false);
		}

		/// <summary>
		/// The title text is the feature name, followed by the friendly shortcut text in
		/// parentheses when a shortcut is set.
		/// </summary>
		internal string WorkingText
		{
			get
			{
				string result = FeatureName;
				if (Shortcut != Keys.None)
					result += " (" + WidgetBase.GetFriendlyShortcut(Shortcut) + ")";
				return result;
			}
		}

		/// <summary>
		/// Gets or sets whether help is shown for the tooltip
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether a further help option is shown.")]
		public bool ShowHelp
		{
			get { return showHelp; }
			set { showHelp = value; }
		}

		/// <summary>
		/// Internal and not shown in the designer; it changes only the title text.
		/// </summary>
		internal Keys Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; }
		}

		/// <summary>
		/// Gets or sets the tooltip image.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Image), null)]
		[AmbientValue(typeof(Image), null)]
		[Description("An image associated with the feature represented by the tooltip.")]
		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		/// <summary>
		/// Gets or sets the description of the component feature represented by the tooltip.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		[Description("A description of the feature represented by the tooltip.")]
		public string Description
		{
			get { return description; }
			set
			{
				if (value == null)
					value = String.Empty;
				description = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the component feature represented by the tooltip.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		[Description("The name of the feature represented by the tooltip.")]
		public string FeatureName
		{
			get { return featureName; }
			set
			{
				if (value == null)
					value = String.Empty;
				featureName = value;
			}
		}
	}
}
