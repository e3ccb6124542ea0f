/*
 * Provides a ribbon combo box of eight border weights, from 1 to 8, and exposes the chosen one
 * through Weight. The command creates the combo box once, in its constructor, and exposes it as
 * Widget. OnUpdate enables it only when the shared table context's selected dash type is not the
 * enum's zero value. Each weight button reads the combo box's Enabled state through a delegate,
 * which lets it fade its sample line while the box is disabled. Executing the command makes no
 * change beyond the base class's undo grouping.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    internal sealed class RibbonTableBorderWeightCommand : RibbonTableFormatCommandBase, IRibbonWidgetCommand
    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.RibbonTableBorderWeightCommand; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.RibbonTableBorderWeightCommandToolTip; }
        }

        public float Weight
        {
            // Casts Widget to the private combo box type, which holds because the constructor
            // assigns nothing else.
            get { return ((RibbonTableBorderWeightComboBox) Widget).Weight; }
        }

        public WidgetBase Widget { get; }

        public RibbonTableBorderWeightCommand()
        {
            Widget = new RibbonTableBorderWeightComboBox();
        }

        protected override void OnUpdate()
        {
            // Replaces the base rule: here the enabled state depends only on the selected dash
            // type, not on whether a single table shape is selected.
            Widget.Enabled = TableCommandContext.SelectedDashType != 0;
        }

        protected override void OnCommandExecute(params object[] values)
        {
        }

        private sealed class RibbonTableBorderWeightComboBox : RibbonComboBox
        {
            public float Weight
            {
                // Every item is a TableBorderWeightGalleryButton, which derives from
                // WeightGalleryButton, so the cast succeeds while an item is selected.
                get { return ((WeightGalleryButton) SelectedItem).Weight; }
            }

            public RibbonTableBorderWeightComboBox()
            {
                // Each button gets a lambda that reads this combo box's Enabled at paint time, so
                // the items follow the box's state without being updated one by one.
                Items.Add(new TableBorderWeightGalleryButton(1F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(2F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(3F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(4F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(5F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(6F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(7F, () => Enabled));
                Items.Add(new TableBorderWeightGalleryButton(8F, () => Enabled));
                // The 1-point item is preselected so that Weight has a value before the user makes
                // any choice.
                SelectedItem = Items[0];
                ShowScrollBar = false;
            }

            protected override void DrawForeground(RenderingContext context)
            {
                if (SelectedItem == null) return;

                if (Editable) return;
                (SelectedItem as Zaldaren.Windows.Forms.Ribbon.RibbonGalleryButton)?.DrawContent(context, DrawState.Normal,
                    GetForegroundBounds());
            }

            protected override void OnBeforeDropDown(System.EventArgs e)
            {
                // Height is 22 per item plus 2, so the eight items give 178; width is the inner
                // width minus 3.
                DropDownSize = new System.Drawing.Size(BoundsWithoutPadding.Width - 3,
                    Items.Count * 22 + 2);
                base.OnBeforeDropDown(e);
            }

            private sealed class TableBorderWeightGalleryButton : WeightGalleryButton
            {
                private readonly Func<bool> parentEnabled;

                protected override Color PenColor
                {
                    get
                    {
                        // While the combo box is disabled, the base pen color is returned with
                        // alpha 145, which draws the sample line partly transparent.
                        if (!parentEnabled())
                        {
                            return Color.FromArgb(145, base.PenColor);
                        }

                        return base.PenColor;
                    }
                }

                protected override int TextBoundsWidth => 24;

                public TableBorderWeightGalleryButton(float weight, Func<bool> parentEnabled)
                    : base(weight)
                {
                    this.parentEnabled = parentEnabled;
                }
            }
        }
    }
}
