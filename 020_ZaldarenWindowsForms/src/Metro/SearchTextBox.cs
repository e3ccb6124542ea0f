namespace Zaldaren.Windows.Forms.Metro
{
    using System;
    using System.Windows.Forms;

    using Zaldaren.Configuration;
    using Zaldaren.Windows.Forms.ViewModel;
    using Zaldaren.Runtime.InteropServices;


    /// <summary>
    /// Two-way adapter between a WinForms <see cref="MetroTextBox"/> and an <see cref="ISearchTextBox"/>
    /// ViewModel.
    /// </summary>
    public class SearchTextBox : MetroTextBox
    {
        private ISearchTextBox searchTextBox;
        private ITabFocusManager tabFocusManager;

        /// <summary>Creates the designer-instantiated text box; the ViewModel is bound later via <see cref="SetViewModel"/>.</summary>
        public SearchTextBox()
        {
            // In case where designer instantiates the control.
        }

        /// <summary>Creates the text box already bound to its ViewModel and tab-focus manager.</summary>
        public SearchTextBox(ISearchTextBox searchTextBox, ITabFocusManager tabFocusManager)
        {
            // In the designer no ViewModel exists, so binding is skipped and every override below
            // returns early.
            if (IDE.DesignMode == true)
                return;
            this.SetViewModel(searchTextBox, tabFocusManager);
        }

        /// <summary>Binds the text box to its ViewModel and forwards the ViewModel's changes to it. May be set only once.</summary>
        public void SetViewModel(ISearchTextBox viewModel, ITabFocusManager focusManager)
        {
            // Fields are stored before Visible and Enabled are assigned. Those assignments raise
            // the overrides below, which write back to the ViewModel.
            if (this.searchTextBox != null || this.tabFocusManager != null)
                throw new InvalidOperationException("SearchTextBox.SetViewModel state has been previously set and should not changed");
            this.searchTextBox = viewModel;
            this.tabFocusManager = focusManager;
            this.Visible = viewModel.Visible;
            this.Enabled = viewModel.Enabled;
            // ViewModel changes flow to the control here. The overrides below carry control
            // changes the other way.
            this.searchTextBox.EnabledChanged += (_, __) => this.Enabled = viewModel.Enabled;
            this.searchTextBox.VisibleChanged += (_, __) => this.Visible = viewModel.Visible;
            this.searchTextBox.TextChanged += (_, __) => this.Text = viewModel.Text;
            this.searchTextBox.PlaceholderTextChanged += (_, __) => this.SetPlaceholderText(viewModel.PlaceholderText);
        }

        /// <summary>Pushes the initial placeholder and text into the underlying edit control.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Outside the designer, SetViewModel must have run before the handle is created.
            if (IDE.DesignMode == true)
                return;
            this.SetPlaceholderText(searchTextBox.PlaceholderText);
            this.Text = searchTextBox.Text;
        }

        /// <summary>Mirrors the control's visibility onto the ViewModel.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (IDE.DesignMode == true)
                return;
            searchTextBox.Visible = this.Visible;
        }

        /// <summary>Mirrors the control's enabled state onto the ViewModel.</summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (IDE.DesignMode == true)
                return;
            searchTextBox.Enabled = this.Enabled;
        }

        /// <summary>Mirrors the edited text onto the ViewModel.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (IDE.DesignMode == true)
                return;
            searchTextBox.Text = this.Text;
        }

        private void SetPlaceholderText(string placeholderText)
        {
            // EM_SETCUEBANNER needs a window, and reading Handle creates it if it does not exist
            // yet. A zero wParam hides the banner while the box has focus.
            user32.SendMessage(this.Handle, Messages.EM_SETCUEBANNER, IntPtr.Zero, placeholderText);
        }

    }
}
