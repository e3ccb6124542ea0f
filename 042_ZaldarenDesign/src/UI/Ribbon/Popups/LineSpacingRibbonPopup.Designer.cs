using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class LineSpacingRibbonPopup : RibbonPopup
    {
        #region Fields (1) 

        private RibbonMenu menu;

        #endregion Fields 

        #region Constructors (1)

        public LineSpacingRibbonPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("LineSpacing20"), "", false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("LineSpacing30"), "", false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("LineSpacing40"), "", false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("LineSpacing50"), "", false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("LineSpacing60"), "", false));
            RibbonMenuItem item = new RibbonMenuItem(Resources.LineSpacingOptionsDotDotDot);
            item.Activate += (s, e) =>
            {
                try
                {
                    MainFormBase.Current.SetRibbonPopUpOpen(true);

                    ParagraphDialog.Show(BaseCommand.SlideView.InplaceEditor);
                }
                finally
                {
                    MainFormBase.Current.SetRibbonPopUpOpen(false);
                }
            };
            menu.Items.Add(item);
            Items.Add(menu);
        }


        #endregion Constructors 

        #region Properties (1) 

        public RibbonMenu Menu
        {
            get { return menu; }
        }



        #endregion Properties 

        #region Methods (1) 



        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && menu != null)
            {
                menu.Dispose();
                menu = null;
            }
        }

        

        #endregion Methods 


    }

}
