
namespace Zaldaren.Design.UI
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Zaldaren.Design.Properties;
    using Zaldaren.Drawing;
    using Zaldaren.Enums;
    using Zaldaren.IO;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Xml;
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Presenter for the web object options dialog. It copies the web object's settings into the
    /// view, checks the address and window size when OK is clicked, and writes the settings back
    /// only when the dialog returns OK.
    /// </summary>
    public sealed class WebObjectOptionsPresenter : DisposableBase
    {
        /// <summary>
        /// The HTTP protocol
        /// </summary>
        private const string HttpProtocol = "http://";

        /// <summary>
        /// The secure HTTP protocol
        /// </summary>
        private const string HttpsProtocol = "https://";

        /// <summary>
        /// The HTTP sans the delimiter
        /// </summary>
        private const string Http = "http";

        /// <summary>
        /// The HTTPS sans the delimiter
        /// </summary>
        private const string Https = "https";

        /// <summary>
        /// The name of an engage start page
        /// </summary>
        private const string EngageHtml = "engage.html";

        /// <summary>
        /// The backing dialog view
        /// </summary>
        private readonly IWebObjectView view;

        /// <summary>
        /// The backing data.
        /// </summary>
        private readonly IWebObjectData webObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebObjectOptionsPresenter" /> class.
        /// </summary>
        /// <param name="webObject">The web object.</param>
        public WebObjectOptionsPresenter(IWebObjectData webObject)
        {
            // The presenter creates and owns its dialog. DisposeManagedResources removes the
            // handlers and then disposes the dialog.
            this.view = new WebObjectOptionsDialog();
            this.webObject = webObject;

            // Handlers are attached before Show is called. Only View_OKClicked sets DialogResult
            // to OK, so without them OK could never be accepted.
            this.BindViewEvents();
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        private IWebObjectView View
        {
            get
            {
                return this.view;
            }
        }

        /// <summary>
        /// Gets the web object.
        /// </summary>
        /// <value>The web object.</value>
        private IWebObjectData WebObject
        {
            get
            {
                return this.webObject;
            }
        }

        /// <summary>
        /// Shows the modal dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="preferredSize">The preferred size.</param>
        /// <returns></returns>
        public bool Show(IWin32Window owner, ref Size preferredSize)
        {
            // oldUrl keeps the stored value exactly as it was. An untouched address is written
            // back in that form rather than in the folder form shown in the dialog.
            string url = this.WebObject.Url;
            string oldUrl = url;

            // if this has no value, assume we are adding a new web object
            if (string.IsNullOrEmpty(url))
            {
                url = WebObjectOptionsPresenter.HttpProtocol;
            }
            else if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                // not a uri, make sure it is not an absolute path
                try
                {
                    // ValidateUrl stores a local folder joined with its index file name, so the
                    // dialog shows only the folder. For example, "C:\site\index.html" is shown as
                    // "C:\site".
                    if (Path.IsPathRooted(url))
                    {
                        url = Path.GetDirectoryName(url);
                    }
                }
                catch (ArgumentException)
                {
                    // URL is probably one with illegal characters
                }
            }

            this.View.Url = url;
            this.View.VideoDisplayMode = this.WebObject.VideoDisplayMode;
            this.View.LoadMode = this.WebObject.LoadMode;
            this.View.BrowserControls = this.WebObject.BrowserControls;
            this.View.BrowserWindowSize = this.WebObject.BrowserWindowSize;
            this.View.CustomWindowSize = this.WebObject.CustomWindowSize;
            this.View.StartTime = this.WebObject.StartTime;
            this.View.ScaleToFitSlide = this.WebObject.ScaleToFitSlide;
            // Only an existing address becomes SaveUrl. This lets ValidateUrl skip checking it
            // again unless forced, and it switches the dialog title to edit mode.
            if (url != null && url.ToLowerInvariant() != WebObjectOptionsPresenter.HttpProtocol)
            {
                this.View.SaveUrl = url;
                this.View.Text = Resources.EditWebObject;
            }

            if (this.View.ShowDialog(owner) == DialogResult.OK)
            {
                // ignore url check if it has not changed
                if (this.View.Url == url)
                {
                    // The dialog still shows what it was given, so the stored value is restored.
                    // For example, a folder shown as "C:\site" goes back to "C:\site\index.html".
                    url = oldUrl;
                }
                else
                {
                    this.ValidateUrl(out url, false);
                }

                // store the details back
                this.WebObject.Url = url;
                this.WebObject.VideoDisplayMode = this.View.VideoDisplayMode;
                this.WebObject.LoadMode = this.View.LoadMode;
                this.WebObject.BrowserControls = this.View.BrowserControls;
                this.WebObject.BrowserWindowSize = this.View.BrowserWindowSize;
                this.WebObject.CustomWindowSize = this.View.CustomWindowSize;
                this.WebObject.StartTime = this.View.StartTime;
                this.WebObject.ScaleToFitSlide = this.View.ScaleToFitSlide;

                // calc the preferred size (mostly for engagelite)
                preferredSize = Size.Empty;
                // preferredSize stays Size.Empty unless one of two cases applies. A custom window
                // size chosen for a new browser window is used as is; otherwise an address ending
                // in the engage start page gets the fixed 740 x 570.
                if (this.WebObject.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow && this.WebObject.BrowserWindowSize == BrowserWindowSize.Custom)
                {
                    preferredSize = this.WebObject.CustomWindowSize;
                }
                else if (this.IsEngageUrl)
                {
                    preferredSize = this.EngageSize;
                }

                // true means the web object was updated. On false the web object and preferredSize
                // are left untouched.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Binds the view events.
        /// </summary>
        private void BindViewEvents()
        {
            this.View.BrowseForAddressClicked += this.View_BrowseForAddressClicked;
            this.View.TestLinkClicked += this.View_TestLinkClicked;
            this.View.VideoDisplayModeChanged += this.View_VideoDisplayModeChanged;
            this.View.WindowSizeChanged += this.View_WindowSizeChanged;
            this.View.OKClicked += this.View_OKClicked;
            this.View.CancelClicked += this.View_CancelClicked;
        }

        /// <summary>
        /// UnBinds the view events.
        /// </summary>
        private void UnBindViewEvents()
        {
            this.View.BrowseForAddressClicked -= this.View_BrowseForAddressClicked;
            this.View.TestLinkClicked -= this.View_TestLinkClicked;
            this.View.VideoDisplayModeChanged -= this.View_VideoDisplayModeChanged;
            this.View.WindowSizeChanged -= this.View_WindowSizeChanged;
        }

        /// <summary>
        /// Handles the CancelClicked event of the View control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private static void View_CancelClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the OKClicked event of the View control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void View_OKClicked(object sender, EventArgs e)
        {
            string url;
            // The URL check is forced, so an address matching SaveUrl cannot skip it. The size is
            // checked only after the URL passes, so at most one warning appears.
            if (this.ValidateUrl(out url, true, true) && this.ValidateSize())
            {
                this.View.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Handles the WindowSizeChanged event of the View control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void View_WindowSizeChanged(object sender, EventArgs e)
        {
            this.View.UpdateControls();
        }

        /// <summary>
        /// Handles the VideoDisplayModeChanged event of the View control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private void View_VideoDisplayModeChanged(object sender, EventArgs e)
        {
            this.View.UpdateControls();
        }

        /// <summary>
        /// Handles the TestLinkClicked event of the View control.
        /// </summary>
        /// <param name="s">The source of the event.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private void View_TestLinkClicked(object s, EventArgs e)
        {
            var url = string.Empty;
            if (this.ValidateUrl(out url, true, true))
            {
                this.View.BeginWait();
                // Any display mode other than None is tested as a video display window.
                var test = new UrlTest(url, this.View.VideoDisplayMode == VideoDisplayMode.InSlide ? BrowserWindowType.Current : BrowserWindowType.New);
                // The wait state ends in this completion handler, not when the click handler
                // returns. The link opens only when the test reports no frame error, using the
                // address in its checked form.
                test.TestCompleted += (sender, args) =>
                    {
                        this.View.EndWait();
                        if (args.UrlTestResult == UrlTestResult.FrameError)
                        {
                            MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.WebAddressFrameError);
                        }
                        else
                        {
                            CommonUtils.OpenLink(url);
                        }
                    };
            }
        }

        /// <summary>
        /// Handles the BrowseForAddressClicked event of the View control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private void View_BrowseForAddressClicked(object sender, EventArgs e)
        {
            var url = this.View.Url;
            // The current address seeds the folder picker. url is replaced only when a folder is
            // confirmed.
            if (FolderSelectDialog.BrowseForFolder(
                this.View,
                ref url,
                Resources.SelectWebObjectFolder))
            {
                this.View.Url = url;

                // set standard size if folder is engage
                if (this.IsEngageUrl)
                {
                    // Choosing a folder whose index file is the engage start page resets the
                    // custom window size to 740 x 570.
                    this.View.CustomWindowSize = this.EngageSize;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether url is an engage url.
        /// </summary>
        private bool IsEngageUrl
        {
            get
            {
                string url;
                // This validates without feedback. For a folder, url becomes the folder joined
                // with its index file, so a folder whose index file is engage.html counts as
                // engage.
                return this.ValidateUrl(out url, false) && url.EndsWith(EngageHtml, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Gets the engage size.
        /// </summary>
        /// <value>The engage size.</value>
        private Size EngageSize
        {
            get
            {
                return new Size(740, 570);
            }
        }

        /// <summary>
        /// Validates the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="showFeedback">if set to <c>true</c> [show feedback].</param>
        /// <param name="forceUrlCheck">if set to <c>true</c> [force URL check].</param>
        /// <returns></returns>
        private bool ValidateUrl(out string url, bool showFeedback = true, bool forceUrlCheck = false)
        {
            void ShowFeedbackIfDesired(string message)
            {
                if (showFeedback)
                {
                    this.View.ShowWarning(message);
                }
            }

            url = this.View.Url;

            // ignore url check if it has already been validated
            if (!forceUrlCheck && !string.IsNullOrEmpty(this.View.SaveUrl) &&
                string.Compare(url, this.View.SaveUrl, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // An address equal to SaveUrl, ignoring case, is accepted untrimmed and unchanged
                // unless forceUrlCheck is set.
                return true;
            }

            if (string.IsNullOrEmpty(url))
            {
                ShowFeedbackIfDesired(Resources.EnterValidWebAddress);
                return false;
            }

            // remove surrounding whitespace
            url = url.Trim();

            // Local folder checks run in a fixed order, each with its own message: illegal
            // characters, relative path, missing folder, drive root, and finally no index file.
            if (PathHelperShared.IsValidFilePathPattern(url))
            {
                if (!PathHelper.IsLegalName(url))
                {
                    ShowFeedbackIfDesired(Resources.FilePathsCannotContainTheseChars);
                    return false;
                }

                if (!Path.IsPathRooted(url))
                {
                    ShowFeedbackIfDesired(Resources.EnterValidWebAddress);
                    return false;
                }

                if (!Directory.Exists(url))
                {
                    ShowFeedbackIfDesired(Resources.MissingFolder);
                    return false;
                }

                // Only the bare drive root matches its own root. "C:\" is rejected, while
                // "C:\site" has root "C:\" and passes.
                string root = Path.GetPathRoot(url);
                if (!string.IsNullOrEmpty(root) &&
                    root.Equals(url, StringComparison.InvariantCultureIgnoreCase))
                {
                    ShowFeedbackIfDesired(Resources.ReferencesToDriveRootNotAllowed);
                    return false;
                }

                // check available files
                var file = DirectoryUtils.GetIndexFileNameFromDirectory(
                    url,
                    null);
                if (!string.IsNullOrEmpty(file))
                {
                    // For example, "C:\site" with index file "index.html" becomes
                    // "C:\site\index.html".
                    url = Path.Combine(url, file);
                    return true;
                }
                else
                {
                    ShowFeedbackIfDesired(Resources.MissingIndexHtml);
                    return false;
                }
            }

            // not a uri, check if it not a local folder
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                ShowFeedbackIfDesired(Resources.EnterValidWebAddress);
                return false;
            }

            // check for supported protocols
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme != Http && uri.Scheme != Https))
            {
                ShowFeedbackIfDesired(Resources.EnterValidWebAddress);
                return false;
            }

            if (!url.StartsWith(HttpProtocol, StringComparison.InvariantCultureIgnoreCase) &&
                !url.StartsWith(HttpsProtocol, StringComparison.InvariantCultureIgnoreCase))
            {
                url = $"{HttpProtocol}{url}";
            }

            // additional check to block odd strings (such as "D:\Slide1.jpg")
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri2))
            {
                // Only the success of this final parse matters; uri2 itself is not read.
                return true;
            }
            else
            {
                ShowFeedbackIfDesired(Resources.EnterValidWebAddress);
                return false;
            }
        }

        /// <summary>
        /// Validates the size.
        /// </summary>
        /// <returns></returns>
        public bool ValidateSize()
        {
            // Limits apply only to a new browser window of a custom size: width 10 to
            // 3840, height 10 to 2400, inclusive. Width is checked first. The offending box is
            // selected and focused, so only one warning shows at a time.
            if (this.View.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow &&
                this.View.BrowserWindowSize == BrowserWindowSize.Custom)
            {
                if (this.View.CustomWindowSize.Width < 10 ||
                    this.View.CustomWindowSize.Width > 3840)
                {
                    this.View.ShowWarning(Resources.BrowserWidthOutOfRange);
                    this.View.SelectAll(WebObjectViewControl.TextBoxWidth);
                    this.View.Focus(WebObjectViewControl.TextBoxWidth);
                    return false;
                }

                if (this.View.CustomWindowSize.Height < 10 ||
                    this.View.CustomWindowSize.Height > 2400)
                {
                    this.View.ShowWarning(Resources.BrowserHeightOutOfRange);
                    this.View.SelectAll(WebObjectViewControl.TextBoxHeight);
                    this.View.Focus(WebObjectViewControl.TextBoxHeight);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Handlers are removed before the dialog they are attached to is disposed.
            this.UnBindViewEvents();
            this.view.Dispose();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            // nothing to do here for now
        }
    }
}
