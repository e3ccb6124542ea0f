/*
 * Adds focus handling to insert-slide tabs. A depth-first search of the tab's control tree finds
 * the first visible slide picker, which is then focused and made the form's active control so
 * keyboard input goes to it.
 */
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    internal class InsertSlideTab : InsertSlideTabBase
    {
        #region Initialienties

        public InsertSlideTab(UserControl control, ButtonSetBase buttons, Image icon, string name, InProductContentId? inProductContentId)
            : base(control, buttons, icon, name, inProductContentId)
        {
        }

        #endregion Initialienties

        #region Protected Methods

        /// <summary>
        /// Setting ActiveControl as well as calling Focus makes the form treat the picker as its
        /// focused child; when no visible picker is found nothing changes.
        /// </summary>
        protected void FocusSelectedSlidePicker()
        {
            Control seletedPicker = FindSelectedSlidePicker(UserControl);
            if (seletedPicker != null)
            {
                seletedPicker.Focus();
                Form parentForm = UI.FindForm();
                if (parentForm != null)
                {
                    parentForm.ActiveControl = seletedPicker;
                }
            }
        }

        /// <summary>
        /// The search is pre-order: a control is tested before its children, and children are
        /// visited in Controls order, so the first visible picker encountered wins.
        /// </summary>
        protected ImportGroupViewControl FindSelectedSlidePicker(Control parent)
        {
            if (parent == null)
            {
                return null;
            }

            var picker = parent as ImportGroupViewControl;
            // A hidden picker is not returned, but the search still descends into its children.
            if (picker != null && picker.Visible)
            {
                return picker;
            }

            if (parent.Controls != null)
            {
                foreach (Control child in parent.Controls)
                {
                    Control foundPicker = FindSelectedSlidePicker(child);
                    if (foundPicker != null)
                    {
                        // The cast cannot fail because the recursive call only ever returns an
                        // ImportGroupViewControl or null.
                        return (ImportGroupViewControl)foundPicker;
                    }
                }
            }

            return null;
        }

        #endregion Protected Methods
    }
}
