/*
 * Insert-slide panel for freeform question layouts. It gives the shared quiz panel base its
 * subgroup and the base's own layout exclusions, and keeps the selected layout index in the
 * workspace setting DefaultNewFreeformIndex. That setting is written by SaveDefaultItem and read
 * back by GetDefaultItem.
 */
using System.Collections.Generic;
using Zaldaren.Design;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    internal class FreeformPanel : QuizSlidePanelBase
    {
        private System.ComponentModel.IContainer components = null;

        public FreeformPanel()
            : base()
        {
            InitializeComponent();
        }


        protected override InsertSlideSubGroups SubGroup
        {
            get { return InsertSlideSubGroups.FreeformQuestions; }
        }

        protected override List<InsertSlideLayout> ExcludedLayouts
        {
            get
            {
                // The base exclusions; this version has no missed-questions layout to add to them.
                var excludeLayouts = base.ExcludedLayouts;
                return excludeLayouts;
            }
        }

        /// <summary>
        /// Stores the chosen index in the same workspace setting that GetDefaultItem returns, so
        /// the selection is remembered across uses of the panel.
        /// </summary>
        protected override void SaveDefaultItem(int selectedIndex)
        {
            Workspace.DefaultNewFreeformIndex = selectedIndex;
        }

        protected override int GetDefaultItem()
        {
            return Workspace.DefaultNewFreeformIndex;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FreeformPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "FreeformPanel";
            this.ResumeLayout(false);
        }
    }
}
