/*
 * Base panel for picking one quiz slide layout and inserting it. Construction fills the picker
 * with QuizImportViewData built from the overridable SubGroup and ExcludedLayouts. It then selects
 * the item at GetDefaultItem's index and shows that item's title, description and thumbnail on the
 * right. Each selection change refreshes the right panel. A double click or NotifyInsertClicked
 * hands DoInsertSlide to the owning dialog as its after-close action and closes the dialog.
 * DoInsertSlide saves the chosen index, inserts a slide for the layout and reports the interaction
 * it contains.
 */
using Zaldaren.Design;
using ElbeLia.Import.Common;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElbeLia.Slides;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    using System.Drawing;
    using System.Drawing.Text;

    public partial class QuizSlidePanelBase : BaseUserControl, IQuizPanel
    {
        public QuizSlidePanelBase()
        {
            InitializeComponent();
            // LoadItems calls the virtual SubGroup, ExcludedLayouts and GetDefaultItem here, so a
            // derived class's overrides run before its own constructor body and can't depend on
            // fields that body sets. The handlers below aren't attached yet, so SelectDefaultItem
            // updates the right panel itself.
            LoadItems();
            slidePicker.GroupViewPanel.AllowClearAllOnBackgroundSelect = true;
            slidePicker.GroupViewPanel.AllowMultiSelect = false;
            slidePicker.GroupViewPanel.AllowNoSelection = false;
            slidePicker.GroupViewPanel.SingleClickToSelect = true;
            slidePicker.GroupViewPanel.ShowGroupHeaders = false;
            slidePicker.GroupViewPanel.OnSelectionChange += this.slidePicker_OnSelectionChange;
            slidePicker.GroupViewPanel.OnItemDoubleClicked += this.slidePicker_OnItemDoubleClicked;
            slidePicker.BackColor = Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.WindowBottomPanelColor;
        }

        private void slidePicker_OnItemDoubleClicked(object sender, EventArgs e)
        {
            this.OnItemDoubleClicked();
        }

        protected virtual void OnItemDoubleClicked()
        {
            this.NotifyInsertClicked();
        }

        protected QuizImportViewItem GetSelectedItem()
        {
            // Looks only at the first top-level item, the single header QuizImportViewData builds,
            // and returns its first selected child. Returns null when the data is of another type,
            // is empty, or has nothing selected.
            var viewData = slidePicker.GroupViewPanel.ViewData as QuizImportViewData;
            if (viewData != null && viewData.Items.Count > 0)
            {
                var item = viewData.Items[0];
                if (item != null)
                {
                    foreach (var child in item.Children.AsReadOnly())
                    {
                        if (child.Selected)
                        {
                            return child as QuizImportViewItem;
                        }
                    }
                }

            }
            return null;
        }

        private void slidePicker_OnSelectionChange(object sender, EventArgs e)
        {
            UpdateRightPanel(GetSelectedItem());
        }

        private void UpdateRightPanel(QuizImportViewItem selectedItem)
        {
            if (selectedItem == null)
            {
                this.pictureBox.Image = null;
                this.labelDescription.Text = String.Empty;
                this.labelTitle.Text = String.Empty;
                return;
            }

            // Tag holds the layout that QuizImportViewItem stored, so casting it back gives the
            // layout to describe.
            InsertSlideLayout layout = (InsertSlideLayout)selectedItem.Tag;
            var description = InsertSlideLayoutData.GetDescription(layout);
            var title = InsertSlideLayoutData.GetTitle(layout).StripMnemonic();
            Image image = ((IImportItem)selectedItem).Thumbnail;
            this.pictureBox.Image = image;
            this.labelDescription.Text = description;
            this.labelTitle.Text = title;
        }

        private void LoadItems()
        {
            this.slidePicker.GroupViewPanel.ViewData = GetViewData();

            SelectDefaultItem();
        }

        private void SelectDefaultItem()
        {
            // Example: a default of 5 with three children selects child 0 instead. With no
            // children, nothing is selected and UpdateRightPanel clears the title, description and
            // picture.
            int defaultSlide = GetDefaultItem();

            var viewData = slidePicker.GroupViewPanel.ViewData;
            if (viewData != null && viewData.Items.Count > 0)
            {
                var group = viewData.Items[0];
                if (group != null && group.Children.Count > defaultSlide)
                {
                    group.Children[defaultSlide].Selected = true;
                }
                else if (group != null && group.Children.Count > 0)
                {
                    group.Children[0].Selected = true;
                }
            }

            UpdateRightPanel(GetSelectedItem());
        }

        /// <summary>
        /// Base panels start on the first layout. An override may return an index past the child
        /// count, since SelectDefaultItem then falls back to 0.
        /// </summary>
        protected virtual int GetDefaultItem()
        {
            return 0;
        }

        protected virtual void SaveDefaultItem(int selectedIndex)
        {
            Workspace.DefaultNewGradedIndex = selectedIndex;
        }

        /// <summary>
        /// Override to choose which layouts the panel lists; it is read once, while the view data
        /// is built in the constructor.
        /// </summary>
        protected virtual InsertSlideSubGroups SubGroup
        {
            get
            {
                return InsertSlideSubGroups.GradedQuestions;
            }
        }

        protected virtual List<InsertSlideLayout> ExcludedLayouts
        {
            get
            {
                return new List<InsertSlideLayout>();
            }
        }

        private IImportViewData GetViewData()
        {
            return new QuizImportViewData(SubGroup, ExcludedLayouts);
        }

        public InsertSlidesTabDialog Dialog
        {
            get { return this.FindForm() as InsertSlidesTabDialog; }
        }

        private void DoInsertSlide()
        {
            if (this.slidePicker.GroupViewPanel.ViewData != null && this.slidePicker.GroupViewPanel.ViewData.Items.Count > 0)
            {
                var insertData = this.slidePicker.GroupViewPanel.ViewData.Items[0];
                // count advances for every child, selected or not, so it equals the selected
                // child's position under the header when passed to SaveDefaultItem.
                int count = 0;
                foreach (var result in insertData.Children)
                {
                    if (result.Selected)
                    {
                        SaveDefaultItem(count);
                        InsertSlideLayout layout = (InsertSlideLayout)((result as QuizImportViewItem).Tag);
                        // Single() throws unless exactly one slide comes back, and the later
                        // Single() throws unless that slide holds exactly one IInteraction shape.
                        // SlideSource.Create returns a one-element array.
                        var insertedSlide = new SlideInsertion(new SceneSelection(),new SlideSelection()).Execute(new ProjectFileEvents(ProjectFile.Current),
                            new SlideSource(Zaldaren.Design.Rules.ApplicationRules,ProgramState.UndoManager, layout, this.Dialog.SlideCreateInfo)).Single();

                        var interactionInserted = new InteractionInsertedHandler();
                        interactionInserted.OnInteractionInserted(new SlideSelection(), insertedSlide, insertedSlide.Shapes.OfType<Zaldaren.Design.Shapes.IInteraction>().Single());

                    }
                    count++;
                }
            }
        }

        private delegate void DoInsertSlideHandler();

        /// <summary>
        /// Insertion doesn't run here. DoInsertSlide is handed to the hosting dialog as its
        /// after-close action, and then the dialog is closed. Dialog comes from FindForm, so the
        /// panel must sit inside an InsertSlidesTabDialog or this line fails on null.
        /// </summary>
        public virtual void NotifyInsertClicked()
        {
            Dialog.AfterCloseAction = new DoInsertSlideHandler(DoInsertSlide);
            Dialog.Close();
        }

        /// <summary>
        /// Carries the rules, undo manager, layout and create info into the insertion call. Create
        /// wraps the one slide built by InsertInteractionOperation, which is passed the NewSlide
        /// resource, in an array.
        /// </summary>
        private sealed class SlideSource : ISlideSource
        {
            private readonly Zaldaren.Design.IApplicationRules applicationRules;
            private readonly Zaldaren.Undo.IUndoManager undoManager;
            private readonly InsertSlideLayout insertSlideLayout;
            private readonly SlideCreateInfo slideCreateInfo;

            public SlideSource(Zaldaren.Design.IApplicationRules applicationRules, Zaldaren.Undo.IUndoManager undoManager, InsertSlideLayout insertSlideLayout, SlideCreateInfo slideCreateInfo)
            {
                this.applicationRules = applicationRules;
                this.undoManager = undoManager;
                this.insertSlideLayout = insertSlideLayout;
                this.slideCreateInfo = slideCreateInfo;
            }

            public IEnumerable<ISlide> Create(IScene scene)
            {
                return new[] { new InsertInteractionOperation(applicationRules, undoManager).Execute(insertSlideLayout, slideCreateInfo, Properties.Resources.NewSlide) };
            }
        }
    }
}
