/*
 * Offers a ribbon combo box that lists every DashType value as a gallery button, so the user can
 * pick a table border dash style. The command owns the combo box, exposes it as Widget and reports
 * the current choice through DashType, which reads the selected item. Its Text and tooltip title
 * are empty. Executing it changes nothing beyond the undo grouping done by the base class.
 */
using System.Linq;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLiaProperties = ElbeLia.Properties;
using ElbeLia.Commands.TableCommands;
namespace ElbeLia.Commands.TableCommands
{
    internal sealed class RibbonTableBorderDashTypeCommand : RibbonTableFormatCommandBase, IRibbonWidgetCommand
    {
        /// <summary>
        /// Created in the constructor and set to null on disposal, so Widget returns null after
        /// that.
        /// </summary>
        private RibbonTableBorderDashTypeComboBox ribbonTableBorderDashTypeComboBox;

        public DashType DashType
        {
            // Casts the selected item, so it relies on the combo box holding one of its own
            // gallery buttons; the constructor preselects Solid, so a value exists from the start.
            get { return ribbonTableBorderDashTypeComboBox.DashType; }
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        public WidgetBase Widget
        {
            get { return ribbonTableBorderDashTypeComboBox; }
        }

        internal RibbonTableBorderDashTypeCommand()
        {
            ribbonTableBorderDashTypeComboBox = new RibbonTableBorderDashTypeComboBox();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Managed members are released only on an explicit dispose; the finalizer path stops
            // after the base call.
            if (!disposing) return;
            ribbonTableBorderDashTypeComboBox?.Dispose();
            ribbonTableBorderDashTypeComboBox = null;
        }

        protected override void OnCommandExecute(params object[] values)
        {
        }

        private sealed class RibbonTableBorderDashTypeComboBox : RibbonComboBox
        {
            public DashType DashType
            {
                get { return ((TableBorderDashTypeGalleryButton) SelectedItem).DashType; }
            }

            public RibbonTableBorderDashTypeComboBox()
            {
                // Adds one button per enum value, in enum order, then preselects Solid; First
                // would throw if no button matched, but every enum value gets a button.
                foreach (var dashType in System.Enum.GetValues(typeof(DashType)))
                    Items.Add(new TableBorderDashTypeGalleryButton((DashType) dashType));
                SelectedItem = Items.Cast<TableBorderDashTypeGalleryButton>()
                    .First(buttonStyle => buttonStyle.DashType == DashType.Solid);
                ShowScrollBar = false;
                // The first drop-down height is the item count times 16.6, truncated, so five
                // items give 83; OnBeforeDropDown replaces this size before each opening.
                DropDownSize = new System.Drawing.Size(CalculatedDropDownWidth,
                    (int) (Items.Count * 16.6));
            }

            protected override void DrawForeground(RenderingContext context)
            {
                if (SelectedItem == null) return;

                // Nothing is drawn while the box is editable or empty; otherwise the closed box
                // paints the selected button's own content in its normal state.
                if (Editable) return;
                (SelectedItem as Zaldaren.Windows.Forms.Ribbon.RibbonGalleryButton)?.DrawContent(context, DrawState.Normal,
                    GetForegroundBounds());
            }

            protected override void OnBeforeDropDown(System.EventArgs e)
            {
                // Width is the inner width minus 3, and height is 22 per item plus 2, so five
                // items give 112.
                DropDownSize = new System.Drawing.Size(BoundsWithoutPadding.Width - 3,
                    Items.Count * 22 + 2);
                base.OnBeforeDropDown(e);
            }
        }
    }
}
