/*
 * Lets the user choose where a review item goes (a new item by name, an existing item from a list,
 * or a local folder) and whether to back it up, by binding each child control to its part of an
 * online context. Choosing the local option clears and disables backup. In a multi-language
 * project the choice shrinks to one labelled name box, and hovering over a disabled backup box
 * shows a tooltip. Initialize runs again on every update, so event handlers are guarded against
 * being attached twice.
 */
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Windows.Forms.ViewModel;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.ThreeSixty.View
{
    internal sealed partial class OnlineControl : UserControl
    {
        /// <summary>
        /// Tracks whether the backup tooltip is showing, so that mouse moves show it once and hide
        /// it once instead of on every move.
        /// </summary>
        private bool showingTooltip;
        /// <summary>
        /// Set after the first Initialize so that later calls do not attach the local-item
        /// CheckedChanged handler again.
        /// </summary>
        private bool localItemHandlerAttached;
        public OnlineControl()
        {
            InitializeComponent();
        }

        internal void Initialize(IOnlineTargetContext onlineTargetContext)
        {
            radioButtonNewItem.Initialize(onlineTargetContext.NewReviewItem.RadioButton);
            textBoxNewItem.Initialize(onlineTargetContext.NewReviewItem.TextBox);

            radioButtonExistingItem.Initialize(onlineTargetContext.ExistingReviewItems.RadioButton);
            // The existing items are refreshed before the combo box is bound, so it shows the
            // current list.
            onlineTargetContext.ExistingReviewItems.ComboBox.UpdateItems();
            comboBoxExistingItems.Initialize(onlineTargetContext.ExistingReviewItems.ComboBox);

            radioButtonLocalItem.Initialize(onlineTargetContext.LocalReviewItem.RadioButton);
            folderSelectorLocalItem.Initialize(onlineTargetContext.LocalReviewItem.FolderSelector);

            checkBoxReviewBackup.Initialize(onlineTargetContext.BackupToReview);

            // Without braces, this guard covers only the handler attachment below; the flag is set
            // on every call.
            if (!localItemHandlerAttached)
            radioButtonLocalItem.CheckedChanged += (_, _) =>
            {
                // While the local option is checked, backup is cleared and disabled; leaving that
                // option re-enables backup but leaves it unchecked.
                if (radioButtonLocalItem.Checked)
                {
                    checkBoxReviewBackup.Checked = false;
                    checkBoxReviewBackup.Enabled = false;
                }
                else
                {
                    checkBoxReviewBackup.Enabled = true;
                }
            };
            localItemHandlerAttached = true;

            if (ProjectProvider.Current.IsMultiLanguageProject)
            {
                // Example: with the designer's 30-pixel check box, its top becomes 220 - 30 = 190,
                // and the backup label sits 8 pixels above it.
                base.Height = 220;
                checkBoxReviewBackup.Top = base.Height - checkBoxReviewBackup.Height;
                backupLabel.Top = checkBoxReviewBackup.Top - backupLabel.Height - 8;

                radioButtonNewItem.Hide();
                radioButtonExistingItem.Hide();
                radioButtonLocalItem.Hide();
                comboBoxExistingItems.Hide();
                folderSelectorLocalItem.Hide();

                itemLabel.Show();

                textBoxNewItem.Left = itemLabel.Left + 4;
                textBoxNewItem.Width = 338;

                // An item already in review forces the existing-item mode, and a previous
                // existing-item choice is kept; otherwise the mode is new item.
                var stackExistsOrRadioButton = onlineTargetContext.StackExistsInReview || radioButtonExistingItem.Checked;
                itemLabel.Text = stackExistsOrRadioButton ? Properties.Resources.PublishReviewExistingItem : Properties.Resources.PublishReviewNewItem;

                // The hidden radio button still records which mode is active, so it is set to
                // match the label text.
                radioButtonExistingItem.Checked = stackExistsOrRadioButton;

                // Removing the handler before adding it keeps exactly one subscription, however
                // many times Initialize runs.
                MouseMove -= OnlineControlMouseMove;
                MouseMove += OnlineControlMouseMove;
            }
        }

        /// <summary>
        /// Hit-tests the pointer on the parent control, so the tooltip appears only over the backup
        /// check box and only while that box is disabled.
        /// </summary>
        private void OnlineControlMouseMove(object sender, MouseEventArgs e)
        {
            var childAtPoint = GetChildAtPoint(e.Location);

            if (childAtPoint == checkBoxReviewBackup && !childAtPoint.Enabled)
            {
                if (!showingTooltip)
                {
                    // The tooltip is placed at the bottom-left corner of the check box, just below
                    // it.
                    backupTooltip.Show(Properties.Resources.PublishReviewBackupTooltip, childAtPoint, 0, childAtPoint.Height);
                    showingTooltip = true;
                }
            }
            else
            {
                if (showingTooltip)
                {
                    // Hides the tooltip as soon as the pointer leaves the box or the box becomes
                    // enabled.
                    backupTooltip.Hide(checkBoxReviewBackup);
                    showingTooltip = false;
                }
            }
        }

        /// <summary>
        /// Exposes whether backup can be chosen. Disabling it also clears the check, so backup is
        /// never left selected while it cannot be changed.
        /// </summary>
        internal bool IsBackupEnabled
        {
            get => checkBoxReviewBackup.Enabled;
            set
            {
                checkBoxReviewBackup.Enabled = value;
                if (!value)
                {
                    checkBoxReviewBackup.Checked = false;
                }
            }
        }
    }
}
