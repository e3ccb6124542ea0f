/*
 * Ribbon combo box that lists the player's timer formats for the current project. Update fills the
 * list once from the player data and marks the item whose key equals the current TimerFormat.
 * Choosing a different item writes its key back as an undoable change and re-marks the items.
 */
using System;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimerFormatCombo : RibbonComboBox
    {
        public RibbonResultSlidesTimerFormatCombo()
        {
            DisplaySize = new System.Drawing.Size( 100, 18 );
            ShowScrollBar = false;
        }

        public void Update()
        {
            VerifyLoaded();
            SetCheckedItem();
        }

        private void VerifyLoaded()
        {
            // Items load only on an Update that finds an empty list and a current project. Later
            // calls keep the list already loaded.
            if (Items.Count == 0 && ProjectProvider.Current != null)
            {
                // The drop-down height is 2 plus 26 per format, so four formats give 2 + 4 × 26 =
                // 106.
                int height = 2;

                foreach ( System.Collections.DictionaryEntry entry in ProjectProvider.Current.PlayerData.GetPlayerTimerFormats())
                {
                    this.Items.Add(new RibbonResultSlidesTimerFormatComboItem(entry.Key as string, entry.Value as string));
                    height += 26;
                }

                DropDownSize = new System.Drawing.Size( CalculatedDropDownWidth, height );
            }
        }

        private void SetCheckedItem()
        {
            if (ProjectProvider.Current != null)
            {
                foreach (RibbonResultSlidesTimerFormatComboItem item in this.Items)
                {
                    // Formats match by key, not by display text, and each item that does not match
                    // is unchecked.
                    if (item.Key == ProjectProvider.Current.PlayerData.TimerFormat)
                    {
                        item.Checked = true;
                        this.SelectedItem = item;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }
            }
        }

        protected override void OnSelectedItemChanged( EventArgs e )
        {
            base.OnSelectedItemChanged( e );

            RibbonResultSlidesTimerFormatComboItem item = this.SelectedItem as RibbonResultSlidesTimerFormatComboItem;

            // Because of the key-equality test, reselecting the current format, as SetCheckedItem
            // does, writes nothing and opens no undo group.
            if ( !Updating && ProjectProvider.Current.PlayerData.TimerFormat != item.Key )
            {
                using ( var undo = ProjectProvider.Current.UndoManager.BeginUndoGrouping( Resources.TimerFormat ) )
                {
                    undo.Add( ProjectProvider.Current.PlayerData );

                    ProjectProvider.Current.PlayerData.TimerFormat = item.Key;
                }
            }

            SetCheckedItem();
        }
    }
}
