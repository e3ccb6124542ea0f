/*
 * Base tab control for player properties that follows the factory's current player. When the
 * factory raises CurrentPlayerChanged, the handler calls BeforePlayerChange, points PlayerData at
 * the new current player, then calls PlayerChanged, which by default calls LoadData. LoadData
 * captures a restore point from CreateRestorePoint on its first call, and RevertChanges replays
 * it. Subclasses fill in SaveData, BeforePlayerChange, LoadData and CreateRestorePoint. Disconnect
 * undoes the event subscription made in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.UI.PlayerProperties
{
    [ToolboxItem(false)]
#pragma warning disable 612,618
    public class BasePlayerPropertiesTab : BaseUserControl, IBasePlayerPropertiesTab
    {
        #region Properties

        public virtual PlayerTemplatePreview PreviewTab { get;set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IPlayerData PlayerData { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IBlock SpellingBlock { get; set; }
        #endregion

        #region Fields

        private readonly Container components;
        protected bool loading;
        protected bool change;

        #endregion

        #region Ctors

        /// <summary>
        /// Passes a null factory, so no subscription is made and PlayerData stays null until set
        /// directly.
        /// </summary>
        public BasePlayerPropertiesTab() : this(null) { }


        public BasePlayerPropertiesTab( IPlayersFactory factory)
        {
            InitializeComponent();


            // AllPaintingInWmPaint together with DoubleBuffer and UserPaint draws the control
            // through an off-screen buffer to avoid flicker, and ResizeRedraw repaints the whole
            // control on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);

            Dock = DockStyle.Fill;

            // In design mode the factory is ignored entirely, so no handler is attached and
            // PlayerData stays null.
            if (!Configuration.IDE.DesignMode)
            {
                // Goes through the Factory property, whose setter also copies
                // factory.CurrentPlayer into PlayerData before the first player change.
                Factory = factory;
                if (factory != null)
                {
                    // The factory's event now references this tab until Disconnect removes the
                    // handler.
                    Factory.CurrentPlayerChanged += factory_CurrentPlayerChanged;
                }
              
            }
           
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs BeforePlayerChange while PlayerData still holds the old player, so subclasses can
        /// act on it before it is replaced.
        /// </summary>
        private void factory_CurrentPlayerChanged(object sender, EventArgs e)
        {
            BeforePlayerChange();
            PlayerData = factory.CurrentPlayer;
            PlayerChanged();
        }
        
        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public virtual void SaveData()
        {
           
        }

        public virtual void BeforePlayerChange()
        {
            
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "BasePlayerPropertiesTab";
            Size = new Size(157, 150);
            ResumeLayout(false);
        }

        #endregion

        protected virtual bool DataLoaded { get; set; } = false;

        protected virtual IPublishRestorePoint CreateRestorePoint()
        {
            return null;
        }

        public virtual void LoadData()
        {
            // Assigns only while restorePoint is null, so the point from the first load is kept
            // across later loads and player changes.
            restorePoint ??= CreateRestorePoint();
        }
        
        IPublishRestorePoint restorePoint;

        public virtual void RevertChanges()
        {
            // Does nothing when CreateRestorePoint returned null, which is the base behaviour.
            if (restorePoint != null) restorePoint.Restore();
        }

        public virtual void PlayerChanged()
        {
            LoadData();
        }

        public void Disconnect()
        {
            // Must pair with the constructor's subscription; with no factory there is nothing to
            // remove.
            if (Factory != null) Factory.CurrentPlayerChanged -= factory_CurrentPlayerChanged;
        }

        public UserControl UserControl => this;

        #region Events

        public event EventHandler StartEditingName;

        protected virtual void NotifyStartEditingName()
        {
            // Skips raising when no handler is attached.
            if (StartEditingName != null) StartEditingName(this, EventArgs.Empty);
        }

        public event EventHandler EndEditingName;

        protected virtual void NotifyEndEditingName()
        {
            if (EndEditingName != null) EndEditingName(this, EventArgs.Empty);
        }

        #endregion

        #region Internals

        private IPlayersFactory factory;
        public virtual string ActiveTabString => string.Empty;

        #endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected IPlayersFactory Factory
        {
            get { return factory; }
            set
            {
                factory = value;
                // Clearing the factory also clears PlayerData.
                PlayerData = (factory != null) ? factory.CurrentPlayer : null;
            }
        }
    }

#pragma warning restore 612,618
}
