/*
 * A freeform panel of interaction layouts that excludes none of them. It passes item double-clicks
 * on through its own event and does nothing when insert is clicked. It reports the chosen layout
 * from the selected item's Tag.
 */
using ElbeLia;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Forms.NewFreeFormInteraction
{
    internal sealed class NewFreeFormInteractionControl : FreeformPanel
    {
        private IContainer components;

        public NewFreeFormInteractionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new empty list is built on each read, so the base panel hides no layout.
        /// </summary>
        protected override List<InsertSlideLayout> ExcludedLayouts
        {
            get
            {
                List<InsertSlideLayout> list = new List<InsertSlideLayout>(0);

                return list;
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base event: handlers attached through a reference
        /// typed as the base panel go to the base event and are not raised here.
        /// </summary>
        public new event EventHandler ItemDoubleClicked;

        /// <summary>
        /// Raises only this class's event; the base implementation is not called.
        /// </summary>
        protected override void OnItemDoubleClicked()
        {
            ItemDoubleClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empty: an insert click causes no action in this panel.
        /// </summary>
        public override void NotifyInsertClicked()
        {
        }

        public InsertSlideLayout GetSelectedLayout()
        {
            var item = GetSelectedItem();

            // Falls back to MultiChoice when nothing is selected; item tags must hold
            // InsertSlideLayout values.
            return item == null ? InsertSlideLayout.MultiChoice : (InsertSlideLayout)item.Tag;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.None;
        }
    }

}
