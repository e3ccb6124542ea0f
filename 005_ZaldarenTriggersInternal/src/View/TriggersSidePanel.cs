/*
 * Hosts a triggers manager control inside a floatable side panel, with fixed header heights and a
 * minimum width. The constructor resolves a triggers list view model from the application's
 * Autofac container and hands it to a TriggersManager that fills the panel. Callers read the
 * current grouping and request list rebuilds through that same view model instance.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using Zaldaren.Triggers.Internal.ViewModel;
using Autofac;
using IContainer = System.ComponentModel.IContainer;

namespace Zaldaren.Triggers.Internal.View
{
    public sealed class TriggersSidePanel : FloatableSidePanel
    {
        private const int MinimumWidth = 270;
        
        private readonly TriggersListViewModel triggersListViewModel;
        
        private IContainer components;

        private readonly TriggersManager triggersManager;

        public override int MinSize
        {
            get { return 30; }
        }

        /// <summary>
        /// The empty setter discards assignments, so the minimum stays 270 wide by MinSize (30)
        /// high.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                return new Size(MinimumWidth, MinSize);
            }

            set
            {
            }
        }

        public override int HeaderTitleHeight
        {
            get { return 39; }
        }

        public override int HeaderTotalHeight
        {
            get { return 81; }
        }

        public override string FloatingStateSetting
        {
            get { return "TriggersV2PaneState"; }
        }

        public string Grouping
        {
            // Returns the grouping value's name as text, taken from the view model's grouping
            // combo.
            get { return triggersListViewModel.ComboGrouping.Grouping.ToString(); }
        }

        public TriggersSidePanel()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;


            // The static container must already be built before this panel is constructed.
            triggersListViewModel =
                Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<TriggersListViewModel>();

            triggersManager = new TriggersManager(triggersListViewModel)
            {
                Dock = DockStyle.Fill
            };
            
            Controls.Add(triggersManager);
        }

        public void NotifyTriggersChanged()
        {
            // Rebuilds the list through the shared view model, so the hosted manager shows the
            // current triggers.
            triggersListViewModel.TriggerList.Rebuild();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                triggersManager.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
