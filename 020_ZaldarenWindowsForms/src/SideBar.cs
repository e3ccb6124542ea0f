using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// SideBar control allows you to add SideBarGroup objects using the controls property.
    /// </summary>
    public class SideBar : BufferedPanel
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stores the groups hosted on the side bar.
        /// </summary>
        private SideBarGroupList groups;

        /// <summary>
        /// Groups are created after the font is set, and the back color is transparent so the
        /// parent shows behind the groups.
        /// </summary>
        public SideBar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // set the control font
            this.Font = new Font("Tahoma", 8.25f);
            // initialize the collection
            groups = new SideBarGroupList(this);
            // set the back color to transparent
            BackColor = Color.Transparent;
        }
        protected override System.Drawing.Size DefaultSize
        {
            get{return new Size(196, 394);}
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // Disposing a group clears its SideBar, which removes it from this list, so the
                // loop always takes index 0 until the list is empty.
                while (groups.Count > 0)
                    groups[0].Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Stores all the window controls hosted on the side bar control.
        /// </summary>
        public SideBarGroupList Groups
        {
            get{return groups;}
        }
        /// <summary>
        /// Utility method to add a group to the control.
        /// </summary>
        /// <param name="group">The group to add.</param>
        public void Add(SideBarGroup group)
        {
            groups.Add(group);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // A layout aimed at the side bar itself skips the reordering below.
            if(levent.AffectedControl == this)
            {
                base.OnLayout (levent);
                return;
            }
            // Drawing is frozen while the z order changes, and the finally block always unfreezes
            // it even if layout throws.
            Freeze = true;
            try 
            {
                // Sending each visible group to the back in reverse list order puts the first group
                // last in the z order; top docking then stacks the groups so that the first group ends
                // up at the top.
                for(int i = groups.Count - 1; i >= 0; i--)
                    if(groups[i].Visible)
                        groups[i].SendToBack();
                base.OnLayout (levent);
            }
            finally
            {
                Freeze = false;
            }
        }
    }
}
