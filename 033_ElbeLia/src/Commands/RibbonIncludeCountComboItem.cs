/*
 * Gallery button for the include-count list. It holds a number and shows it as its text, at a
 * minimum size of 61 by 22 with 2-pixel padding on every edge.
 */
using System.Drawing;
using System.Globalization;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using ElbeLia.Commands;

namespace ElbeLia.Commands
{
	public sealed class RibbonIncludeCountComboItem : GalleryButton
	{
		public RibbonIncludeCountComboItem(int num)
		{
            MinimumSize = new Size(61, 22);
            Padding = new WidgetEdges(2, 2, 2, 2);

		    Num = num;


		}

	    public int Num { get; set; }

	    public override string Text
		{
			get
			{
				// Example: Num 5 shows "5" in invariant culture, while Num -1 or any negative
				// value shows the All label.
				return Num >= 0 ? Num.ToString(CultureInfo.InvariantCulture) : Properties.Resources.All;
			}
			set
			{
				base.Text = value;
			}
		}
	}
}
