/*
 * Shows a modal dialog that lists the installed packages of one product in a GridList and lets the
 * user delete checked ones or open a web page for more. The static Show sets the captions, the
 * product, the URL and the delete prompt flag, then runs the dialog and hands the possibly changed
 * prompt flag back through its ref parameter. Setting Product rebuilds the grid through
 * LoadPackages, which wraps the product in a fresh PackageGroup whose GridListItems asks
 * ACPPackage for the packages on each read. A 500 ms timer compares ACPPackage's package count
 * with the count recorded at the last load and reloads on any difference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Web;
namespace Zaldaren.ACP.Package.UI
{
    public class PackageManager : BaseDialogForm
    {
        /// <summary>
        /// Adapts one product's packages to the IGridListGroup the grid expects; it holds only the
        /// product, so items are fetched anew on each read rather than cached.
        /// </summary>
        public class PackageGroup : IGridListGroup
        {
            private PackageProduct product;

            public PackageGroup(PackageProduct product)
            {
                this.product = product;
            }

            #region IGridListGroup Members

            public IGridListItem[] GridListItems
            {
                get 
                {
                    // Queried on every read, so two reads may differ if packages are installed or
                    // removed in between.
                    IGridListItem[] packageitems = ACPPackage.GetPackages(product);
                    
                    return packageitems;
                }
            }

            public IGridListItem AddItem()
            {
                throw new NotImplementedException();
            }

            public string ID
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public System.Drawing.Color DefaultRTFColor
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public System.Drawing.Color AlternateRTFColor
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public void RemoveItem(IGridListItem item)
            {
                throw new NotImplementedException();
                
            }

            public bool Randomize
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public int IncludeCount
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public string Title
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            /// <summary>
            /// Always reports expanded and ignores writes, so the grid keeps this single group
            /// open.
            /// </summary>
            public bool Expanded
            {
                get
                {
                    return true;
                }
                set
                {
                    
                }
            }

            #endregion
        }

        #region Private Variables

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in the constructor rather than added to components; OnClosing and Dispose stop
        /// it and detach timer_Tick.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Polls every 500 ms and reloads only when the installed count changes, so packages added
        /// or removed outside this dialog show up. The count is taken for the current Product.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            int count = ACPPackage.GetPackageCount(product);
            if (count != loadedpackagecount)
                LoadPackages();
        }


        /// <summary>
        /// Package count seen at the last LoadPackages; it starts at 0, so a nonzero count on a
        /// tick before any load triggers one.
        /// </summary>
        private int loadedpackagecount;
        private PackageProduct product;
        /// <summary>
        /// Empty until Show assigns it; it feeds both the get-more button and HelpTopic.
        /// </summary>
        private string getmoreurl = string.Empty;
        /// <summary>
        /// True means deleting asks first; ticking the delete prompt's "Don't ask me again" box
        /// turns it false.
        /// </summary>
        private bool promptfordelete = true;
        #endregion

        #region Properties

        /// <summary>
        /// The setter reloads the grid at once, so it needs gridList already created by
        /// InitializeComponent.
        /// </summary>
        private PackageProduct Product
        {
            get 
            {
                return product; 
            }
            set
            {
                product = value;
                LoadPackages();
            }
        }

        private string GetMoreUrl
        {
            get 
            {
                return getmoreurl; 
            }
            set 
            {
                getmoreurl = value; 
            }
        }

        /// <summary>
        /// Reads return GetMoreUrl while writes go to the base HelpTopic, so a written value is not
        /// what a later read returns.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return GetMoreUrl;
            }
            set
            {
                base.HelpTopic = value;
            }
        }

        /// <summary>
        /// Passes straight through to the get-more button's caption.
        /// </summary>
        private string GetMoreText
        {
            get
            {
                return buttonGetMoreInteractions.Text;
            }
            set
            {
                buttonGetMoreInteractions.Text = value;
            }
        }

        private bool PromptForDelete
        {
            get
            {
                return promptfordelete;
            }
            set
            {
                promptfordelete = value;
            }
        }
        private Zaldaren.Windows.Forms.GridList gridList;
        private Zaldaren.Windows.Forms.ZaldarenButton btnDelete;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonGetMoreInteractions;
        /// <summary>
        /// Noun used in the delete messages: "interaction" for engage and empty for any other
        /// product, with "s" appended later when more than one item is deleted.
        /// </summary>
        private string PackageMoniker
        {
            get
            {
                string moniker = string.Empty;
                PackageProduct product = Product;
                if (product == PackageProduct.engage)
                    moniker = "interaction";
                return moniker;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// OK is hidden and Cancel becomes Close, leaving one button to dismiss the dialog; the
        /// grid columns are set before any load and the timer starts right away.
        /// </summary>
        public PackageManager()
        {
            InitializeComponent();
            okButton.Hide();
            cancelButton.Text = "Close";
            ShowHelpLink = true;
            
            btnDelete.Click += new System.EventHandler(btnDelete_Click);
            buttonGetMoreInteractions.Click += new EventHandler(buttonGetMoreInteractions_Click);

           
            InitGridList();

            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Stops polling as the form closes so no tick reloads the grid during shutdown.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            timer.Stop();
            timer.Tick -= new EventHandler(timer_Tick);
            base.OnClosing(e);
        }

        /// <summary>
        /// Passes GetMoreUrl, as given to Show, to CommonUtils.OpenLink.
        /// </summary>
        void buttonGetMoreInteractions_Click(object sender, EventArgs e)
        {
            CommonUtils.OpenLink(GetMoreUrl);
        }

       /// <summary>
       /// Acts on every ACPInfo row whose Selected is true; rows of any other type are ignored and
       /// nothing happens when none are selected.
       /// </summary>
       private void btnDelete_Click(object sender, EventArgs e)
        {
            List<ACPInfo> selitems = new List<ACPInfo>();
            foreach (IGridListItem item in gridList.Items)
            {
                ACPInfo info = item as ACPInfo;
                if (info != null && info.Selected)
                    selitems.Add(info);
            }
            if (selitems.Count > 0)
            {
                string moniker = PackageMoniker;
                string iswas = "was";
                bool plural = false;
                // With two rows selected, moniker becomes "interactions" and iswas "were", so the
                // prompt reads "Would you like to delete the selected interactions?".
                if (selitems.Count > 1)
                {
                    plural = true;
                    moniker += "s";
                    iswas = "were";
                }
                string msg = "Would you like to delete the selected " + moniker + "?";
                bool response = true;
                // The box's "Don't ask me again" check comes back through the ref flag and is
                // stored inverted, so ticking it skips the prompt on later deletes and, via Show,
                // for the caller.
                if (PromptForDelete)
                {
                    bool promptForDelete = false;
                    response = DialogResult.Yes == MessageBoxEx.Show(this, msg, "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref promptForDelete, "Don't ask me again");
                    PromptForDelete = !promptForDelete;
                }
                    
                if (response)
                {
                    bool success = true;
                    foreach (ACPInfo info in selitems)
                    {
                        
                        // A read-only package is uninstalled only after the user agrees to make it
                        // writable; answering No skips it without counting as a failure.
                        if (info.IsReadOnly)
                        {
                            msg = info.PackagePath + " is Read Only. Would you like to make it writable so it can be deleted?.";
                            if (DialogResult.Yes != MessageBoxEx.Show(msg, "Read Only", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                continue;
                            info.MakeWritable();
                        }
                        // The &= keeps success false once any uninstall returns something other
                        // than Uninstalled, while later items are still tried.
                        success &= (info.Uninstall() == InstallResult.Uninstalled);
                    }
                    msg = string.Empty;
                    if (success)
                        msg = "The selected " + moniker + " " + iswas + " successfully deleted.";
                    else
                    {
                        // The wording depends on how many items were selected, not on how many
                        // failed.
                        if (plural)
                            msg = "There was an error deleting one or more of the selected " + moniker + ".";
                        else
                            msg = "There was an error deleting the selected " + moniker + ".";
                        MessageBoxEx.ShowInformation(msg);
                    }
   
                    // Repaints the current items; the loaded count itself is refreshed by the
                    // timer once ACPPackage reports a different count.
                    gridList.UpdateGrid();
                }
            }
            
        }

        private void InitGridList()
        {
            // Checkbox column bound to ACPInfo.DataIDDelete with a fixed width of 50.
            GridListColumn delcol = new GridListColumn("Delete", ACPInfo.DataIDDelete, GridListItemDisplayType.Checkbox, 50, GridListColumnWidthType.Fixed);
            delcol.CenterText = true;

            // Stretch column that takes the leftover width; 100 is its given width.
            GridListColumn namecol = new GridListColumn("Interaction", ACPInfo.DataIDContentName, GridListItemDisplayType.Text, 100, GridListColumnWidthType.Stretch);
            
            GridListColumn verscol = new GridListColumn("Version", ACPInfo.DataIDContentVersion, GridListItemDisplayType.Text, 70, GridListColumnWidthType.Fixed);
            verscol.CenterText = true;

            // Columns are handed over as name, version, delete, not in the order they were
            // created.
            GridListColumn[] cols = { namecol, verscol, delcol };
            gridList.Columns = cols;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a new group for the current product and records how many items it yields so
        /// timer_Tick can spot a change.
        /// </summary>
        private void LoadPackages()
        {
            PackageGroup group = new PackageGroup(product);
            
            gridList.Group = group;

            // Reading GridListItems queries ACPPackage again, separately from whatever the grid
            // read when Group was set.
            loadedpackagecount = group.GridListItems.Length;

        }

        /// <summary>
        /// Product is set after the captions and before showing, which performs the first load;
        /// PromptForDelete is copied back after the dialog closes, and the using block disposes the
        /// form and its timer.
        /// </summary>
        public static void Show(PackageProduct product, string title, string content, string helpText, string getMoreText, string getMoreUrl, ref bool promptForDelete)
        {
            using (PackageManager mgr = new PackageManager())
            {
                mgr.Title = title;
                mgr.Text = title;
                mgr.Content = content;
                mgr.HelpLinkText = helpText;
                mgr.Product = product;
                mgr.GetMoreText = getMoreText;
                mgr.GetMoreUrl = getMoreUrl;
                mgr.PromptForDelete = promptForDelete;

                mgr.ShowDialog();
                promptForDelete = mgr.PromptForDelete;
            }


        }

        #endregion
        #region "Windows Form Designer generated code "

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // The timer is created in the constructor rather than placed in components, so it is
            // stopped and disposed by hand here, whether or not components is non-null.
            if (disposing)
            {
                timer.Stop();
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Dispose();
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
        {
            Zaldaren.Windows.Forms.GridListAppearance gridListAppearance1 = new Zaldaren.Windows.Forms.GridListAppearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PackageManager));
            this.gridList = new Zaldaren.Windows.Forms.GridList();
            this.btnDelete = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.buttonGetMoreInteractions = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 421);
            this.bottomPanel.Size = new System.Drawing.Size(601, 43);
            this.bottomPanel.TabIndex = 4;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(519, 10);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(439, 10);
            // 
            // informationPanel
            // 
            this.informationPanel.Size = new System.Drawing.Size(601, 66);
            this.informationPanel.TabIndex = 0;
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Size = new System.Drawing.Size(356, 24);
            // 
            // gridList
            // 
            this.gridList.AllowDragDrop = true;
            this.gridList.AllowDrop = true;
            this.gridList.AllowMultiSelect = true;
            gridListAppearance1.EvenRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(248)))), ((int)(((byte)(250)))));
            gridListAppearance1.OddRowColor = System.Drawing.Color.White;
            this.gridList.Appearance = gridListAppearance1;
            this.gridList.CausesValidation = false;
            this.gridList.CheckCheckBoxOnClick = false;
            this.gridList.Columns = null;
            this.gridList.EditableGroupHeaders = true;
            this.gridList.FixedRowCount = 0;
            this.gridList.Group = null;
            this.gridList.InMouseUp = false;
            this.gridList.LastGroupLocked = false;
            this.gridList.Location = new System.Drawing.Point(8, 72);
            this.gridList.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridList.Name = "gridList";
            this.gridList.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
            this.gridList.OverrideUndoRedo = false;
            this.gridList.Project = null;
            this.gridList.RowHeight = 23;
            this.gridList.SelectedGroup = null;
            this.gridList.SelectedItem = null;
            this.gridList.ShowGroupIncludeCombo = false;
            this.gridList.ShowGroupIncludeOption = false;
            this.gridList.ShowHeader = true;
            this.gridList.ShowItemLinks = true;
            this.gridList.ShowScrollbar = true;
            this.gridList.Size = new System.Drawing.Size(586, 305);
            this.gridList.SmallListMode = false;
            this.gridList.SuspendUpdates = false;
            this.gridList.TabIndex = 1;
            this.gridList.Text = "gridList1";
            this.gridList.UseFixedRowCount = false;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.White;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelete.Location = new System.Drawing.Point(519, 383);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 24);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // buttonGetMoreInteractions
            // 
            this.buttonGetMoreInteractions.BackColor = System.Drawing.Color.White;
            this.buttonGetMoreInteractions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonGetMoreInteractions.Location = new System.Drawing.Point(351, 383);
            this.buttonGetMoreInteractions.Name = "buttonGetMoreInteractions";
            this.buttonGetMoreInteractions.Size = new System.Drawing.Size(163, 24);
            this.buttonGetMoreInteractions.TabIndex = 2;
            this.buttonGetMoreInteractions.Text = "Get More Interactions...";
            this.buttonGetMoreInteractions.UseVisualStyleBackColor = true;
            // 
            // PackageManager
            // 
            this.ClientSize = new System.Drawing.Size(601, 464);
            this.Controls.Add(this.gridList);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.buttonGetMoreInteractions);
            this.Name = "PackageManager";
            this.Text = "PackageManager";
            this.Controls.SetChildIndex(this.buttonGetMoreInteractions, 0);
            this.Controls.SetChildIndex(this.btnDelete, 0);
            this.Controls.SetChildIndex(this.gridList, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.informationPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
    }


    #region Legacy Stuff
    public class PackageThumbnailBox : Zaldaren.Windows.Forms.PanelEx
    {
        /// <summary>
        /// Draws the thumbnail scaled into a fixed 335 by 250 box at (2,2), then frames it; without
        /// a thumbnail only the base paint happens.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);
            if (Thumbnail != null)
            {
                Graphics g = e.Graphics;
                Rectangle r = new Rectangle(2,2,335,250);
                g.DrawImage(Thumbnail,r);
                Color inside = Color.FromArgb(150,Color.White);
                Color outside = Color.FromArgb(94,106,117);
                Color border = Color.FromArgb(167,173,179);
                // Inner frame in white at alpha 150 over the image edge, plus a one-pixel diagonal
                // at each corner.
                using (Pen p = new Pen(inside))
                {
                    g.DrawRectangle(p,r.X,r.Y,r.Width-1,r.Height-1);
                    g.DrawLine(p,r.X,r.Y,r.X+1,r.Y+1);
                    g.DrawLine(p,r.X,r.Bottom-1,r.X+1,r.Bottom-2);
                    g.DrawLine(p,r.Right-1,r.Y,r.Right-2,r.Y+1);
                    g.DrawLine(p,r.Right-1,r.Bottom-1,r.Right-2,r.Bottom-2);
                }
                // Outer frame one pixel outside the image: with Right 337 and Bottom 252, lines
                // run at y 1 and 252 and at x 1 and 337, and the four diagonals join their ends so
                // each corner is cut off.
                using (Pen p = new Pen(outside))
                {
                    g.DrawLine(p,r.X+1,r.Top-1,r.Right-2,r.Top-1);
                    g.DrawLine(p,r.X-1,r.Top+1,r.X-1,r.Bottom-2);
                    g.DrawLine(p,r.X+1,r.Bottom,r.Right-2,r.Bottom);
                    g.DrawLine(p,r.Right,r.Bottom-2,r.Right,r.Top+1);
                    g.DrawLine(p,r.X+1,r.Top-1,r.X-1,r.Top+1);
                    g.DrawLine(p,r.X-1,r.Bottom-2,r.X+1,r.Bottom);
                    g.DrawLine(p,r.Right-2,r.Top-1,r.Right,r.Top+1);
                    g.DrawLine(p,r.Right-2,r.Bottom,r.Right,r.Bottom-2);
                }
            }


        }

        private System.Drawing.Image thumbnail = null;
        /// <summary>
        /// Setting it repaints at once through Refresh; null leaves only the base panel painted.
        /// </summary>
        public System.Drawing.Image Thumbnail
        {
            get {return thumbnail;}
            set
            {
                thumbnail = value;
                this.Refresh();
            }
        }
    }
    #endregion
}
