using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed partial class InsertFromProjectDialog : BaseDialogForm
    {
        public InsertFromProjectDialog()
        {
            InitializeComponent();

            this.InitializeGridList();
            this.PopulateGridList();
        }

        /// <summary>
        /// Runs after InitializeComponent and overrides the designer values for drag-drop, header
        /// visibility, control multi-select, child selection with headers and row height.
        /// </summary>
        private void InitializeGridList()
        {
            gridList.AllowDragDrop = false;
            gridList.EditableGroupHeaders = false;
            gridList.ShowHeader = false;

            this.gridList.AllowMultiSelect = true;
            this.gridList.AllowControlMultiSelect = true;
            this.gridList.SelectChildrenWithGroupHeader = true;
            // Rows are 51 pixels tall to fit the 65 by 40 slide thumbnails.
            this.gridList.RowHeight = 51;
            this.gridList.Appearance.AlternateRowColors = false;
            this.gridList.Appearance.ItemFont = Fonts.CreateDefaultFont(this.gridList.Appearance.ItemFont.Name, 8f);

            gridList.DoubleClick += gridList_DoubleClick;

            this.gridList.Columns = new GridListColumn[]
                {
                    new GridListColumn(Resources.MenuItem, "slideText")
                    {
                        CustomImageSize = new Size(65, 40),
                        DrawImageBorder = true
                    }
                };
        }

        /// <summary>
        /// Double-clicking accepts the dialog with the current selection, the same as OK.
        /// </summary>
        private void gridList_DoubleClick(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Builds nodes from the selection: a selected scene becomes a node holding its selected
        /// slides; slides whose scene is not selected are added at top level.
        /// </summary>
        public List<TocTreeNode> GetSelectedItems()
        {
            var list = new List<TocTreeNode>();

            foreach (GridListTreeItem tree in this.gridList.GetTreeItems())
            {
                TocTreeNode scene = null;

                // Only items with a group are scenes; anything else is skipped.
                if (null != tree.Group)
                {
                    if (tree.Selected)
                    {
                        scene = new TocTreeNode(((SceneGridListGroup)tree.Group).Scene);
                        list.Add(scene);
                    }
                    else
                    {
                        scene = null;
                    }

                    if (tree.Children != null)
                    {
                        foreach (GridListTreeItem child in tree.Children)
                        {
                            if (child.Selected)
                            {
                                var slide = new TocTreeNode(((SlideGridListItem)child.Item).Slide);

                                if (null != scene)
                                    scene.Nodes.Add(slide);
                                else
                                    list.Add(slide);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Assumes ProjectFile.Current is set; with no project loaded the grid keeps no content.
        /// </summary>
        private void PopulateGridList()
        {
            if (ProjectFile.Current.Project != null)
            {
                gridList.Project = new ProjectGridListTranslator(ProjectFile.Current.Project);
            }
        }
    }
}
