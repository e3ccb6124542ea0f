/*
 * A player properties tab that hosts a string table editor filling the whole panel. LoadData
 * repairs known player strings through the factory before handing PlayerData to the editor. Text
 * edits and language changes both push the localized string table, as preview JSON, to the preview
 * tab. A language change is re-raised as this tab's LanguageChange event, but only when a preview
 * tab exists. Subclasses can supply a different editor through CreateStringTableControlInstance,
 * which InitializeComponent calls.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.UI.PlayerTemplate;

namespace Zaldaren.Design.UI.PlayerProperties
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class LayoutEditorTextLabels : BasePlayerPropertiesTab
    {
        private System.ComponentModel.IContainer components;
        protected StringTableControl stringTableControl;

        public event EventHandler LanguageChange;

        public LayoutEditorTextLabels(IPlayersFactory factory)
            : base(factory)
        {
            InitializeComponent();
            // InitializeComponent sets ShowFilesCombo to false, so it has to be switched on again
            // here, after that call.
            stringTableControl.ShowFilesCombo = true;
            stringTableControl.LanguageChange += stringTableControl_LanguageChange;
            stringTableControl.OnUpdateTextChanges += stringTableControl_OnUpdateTextChanges;
        }

        public override void LoadData()
        {
            base.LoadData();

            // The strings are fixed before the editor receives PlayerData, so the editor shows the
            // corrected values.
            Factory.FixKnownPlayerStrings(PlayerData);

            stringTableControl.PlayerData = PlayerData;
            DataLoaded = true;
        }

        internal async Task UpdateStringTablePreviewAsync()
        {
            // Nothing is sent when there is no preview tab or the control has already been
            // disposed, since this can run from an async event handler.
            if (PreviewTab == null || IsDisposed)
            {
                return;
            }

            // ConfigureAwait(true) resumes on the captured UI context, so code after the await
            // stays on the control's thread.
            await PreviewTab.AddStringTableAsync(PlayerData.LocalizedStringTable.AsPreviewJson()).ConfigureAwait(true);
        }

        private async void stringTableControl_OnUpdateTextChanges(object sender, EventArgs e)
        {
            // Delegates to UpdateStringTablePreviewAsync, so the same preview-tab and disposal
            // checks apply.
            await UpdateStringTablePreviewAsync().ConfigureAwait(true);
        }

        private async void stringTableControl_LanguageChange(object sender, EventArgs e)
        {
            // Only PreviewTab is checked here. LanguageChange is raised after the preview update
            // completes, and not at all when there is no preview tab.
            if (PreviewTab != null)
            {
                await PreviewTab.AddStringTableAsync(PlayerData.LocalizedStringTable.AsPreviewJson()).ConfigureAwait(true);
                LanguageChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Instantiates this type of StringTableControl
        /// </summary>
        protected virtual StringTableControl CreateStringTableControlInstance() => new StringTableControl();

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
             
        #region Component Designer generated code
       
        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            stringTableControl = CreateStringTableControlInstance();
            SuspendLayout();
            // 
            // stringTableControl
            // 
            stringTableControl.AllowHitTest = true;
            stringTableControl.BackColor = Color.Transparent;
            stringTableControl.Dock = DockStyle.Fill;
            stringTableControl.FilesComboLabel = Resources.AndLanguageColon;
            stringTableControl.ForeColor = Color.Black;
            stringTableControl.Location = new System.Drawing.Point(0, 0);
            stringTableControl.MinimumSize = new Size(380, 0);
            stringTableControl.Name = "stringTableControl";
            stringTableControl.ShowFilesCombo = false;
            stringTableControl.Size = new Size(1684, 945);
            stringTableControl.TabIndex = 1;
            // 
            // LayoutEditorTextLabels
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(stringTableControl);
            Name = "LayoutEditorTextLabels";
            Size = new Size(1684, 945);
            ResumeLayout(false);
        }
#endregion
    }
}
