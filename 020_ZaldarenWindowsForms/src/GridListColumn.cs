/*
 * Describes one column of a grid list: its heading, the data key it shows, how its cells are drawn
 * and sized, and options for images, checkboxes, buttons, spinners and text. Most properties only
 * store a value. WidthType and Visible also call NotifyColumnsChanged on the owning GridList once
 * the column is attached to one.
 */
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Windows.Forms
{
    public class GridListColumn
    {

        GridListItemDisplayType displaytype;

        GridListItemBackgroundStyle bgstyle;

        GridListColumnWidthType widthType;
        bool displayimages = true;
        Size custiomimagesize = Size.Empty;
        string prefixRowNumberDelimiter = ". ";
        /// <summary>
        /// Tri-state: -1 means not set, 1 means true and 0 means false; see UseHeaderFont.
        /// </summary>
        int useheadingfont = -1;
        string dataID = string.Empty;
        bool visible = true;
        string firstrownulltext = string.Empty;
        /// <summary>
        /// MinSpinnerValue has no initializer, so the default spinner range is 0 to 1000.
        /// </summary>
        int maxSpinnerValue = 1000;
        int maxtextlength = -1;

        /// <summary>
        /// Null until the column is attached to a grid. While it is null, the WidthType and Visible
        /// setters skip the notification.
        /// </summary>
        internal GridList GridList;

        /// <summary>
        /// Only these five values are set here. All other options keep their field defaults, such
        /// as images shown, a ". " row-number delimiter and visibility on.
        /// </summary>
        public GridListColumn(string title, string dataID, GridListItemDisplayType type, int width, GridListColumnWidthType widthType)
        {
            this.Title = title;
            this.displaytype = type;
            this.Width = width;
            this.widthType = widthType;
            this.dataID = dataID;
        }

        public bool DisplayImages
        {
            get { return displayimages; }
            set { displayimages = value; }
        }

        public Size CustomImageSize
        {
            get { return custiomimagesize; }
            set { custiomimagesize = value; }
        }

        public bool DrawImageBorder { set; get; }

        public Image ButtonImage { set; get; }

        public bool PrefixRowNumber { set; get; }

        public string PrefixRowNumberDelimiter
        {
            get { return prefixRowNumberDelimiter; }
            set { prefixRowNumberDelimiter = value; }
        }
        
        public string Title { get; set; }

        public GridListItemDisplayType DisplayType
        {
            get { return displaytype; }
            set { displaytype = value; }
        }

        public GridListItemBackgroundStyle BackgroundStyle
        {
            get { return bgstyle; }
            set { bgstyle = value; }
        }

        public bool HasCheckBox { get; set; }

        public bool HasButton { get; set; }

        /// <summary>
        /// Unlike WidthType and Visible, changing Width does not notify the grid.
        /// </summary>
        public int Width { get; set; }

        public GridListColumnWidthType WidthType
        {
            get { return widthType; }
            set
            {
                widthType = value;

                // The notification is sent on every assignment, even when the new value equals the
                // old one.
                if (this.GridList != null)
                {
                    this.GridList.NotifyColumnsChanged();
                }
            }
        }

        public bool CenterText { get; set; }

        public TextAlign TextAlign { get; set; }

        public Image HeaderImage { get; set; }

        public bool UseAlternateFont { get; set; }

        public int CustomLeftTextMargin { get; set; }

        public bool UseHeaderFont
        {
            get
            {
                // Until a value is assigned, the result follows DisplayType: a Spinner column
                // reports true and any other type reports false, and this changes if DisplayType
                // changes later. Once a value is set, for example false, the stored 0 wins even
                // for a Spinner column.
                if (useheadingfont < 0)
                {
                    return DisplayType == GridListItemDisplayType.Spinner;
                }

                return useheadingfont == 1;
            }
            set
            {
                if (value)
                {
                    useheadingfont = 1;
                }
                else
                {
                    useheadingfont = 0;
                }
            }
        }

        public string DataID
        {
            get { return dataID; }
            set { dataID = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;

                if (this.GridList != null)
                {
                    this.GridList.NotifyColumnsChanged();
                }
            }
        }

        public bool DeleteItemOnNull { get; set; }

        public string FirstRowNullText
        {
            get { return firstrownulltext; }
            set { firstrownulltext = value; }
        }

        public int MinSpinnerValue { get; set; }

        public int MaxSpinnerValue
        {
            get { return maxSpinnerValue; }
            set { maxSpinnerValue = value; }
        }


        public int MaxTextLength
        {
            get { return maxtextlength; }
            set { maxtextlength = value; }
        }
    }
}
