/*
 * Connects a font-replacement dialog view to a font source. The constructor subscribes to the
 * view's events, so the presenter lives as long as the view keeps raising them. Name changes on
 * either side re-evaluate whether Replace is allowed. A replace request swaps the font,
 * invalidates the project and refreshes the in-use list. ShowDialog fills that list before the
 * modal dialog opens.
 */
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Internal;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    internal sealed class ReplaceFontsPresenter
    {
        private readonly IReplaceFontsView _view;
        private readonly IFontSource _fontProvider;
        private readonly IProjectInvalidator _invalidator;
        private readonly IWaitCursor _waitCursor;

        public ReplaceFontsPresenter(IReplaceFontsView view, IFontSource fontProvider, IProjectInvalidator invalidator, IWaitCursor waitCursor)
        {
            _view = view;
            _fontProvider = fontProvider;
            _invalidator = invalidator;
            _waitCursor = waitCursor;
            view.ReplaceFontRequested += ViewOnReplaceFontRequested;
            view.SourceFontNameChanged += ViewFontNameChanged;
            view.DestinationFontNameChanged += ViewFontNameChanged;
        }

        private void ViewFontNameChanged(object sender, System.EventArgs e)
        {
            // Both names must be non-empty and differ, compared case-sensitively. For example,
            // source "Arial" with destination "Arial" gives false, while "Arial" with "arial"
            // gives true.
            _view.EnableReplace = !string.IsNullOrEmpty(_view.DestinationFontName) && !string.IsNullOrEmpty(_view.SourceFontName)
                && _view.DestinationFontName != _view.SourceFontName;
        }

        private void ViewOnReplaceFontRequested(object sender, System.EventArgs eventArgs)
        {
            // Replace is disabled first. After the swap, the source becomes the destination, so
            // any later re-evaluation sees equal names and keeps it off.
            _view.EnableReplace = false;
            // The wait cursor is disposed when the block exits, even if ReplaceFont or Invalidate
            // throws.
            using (_waitCursor.Show())
            {
                _fontProvider.ReplaceFont(_view.SourceFontName, _view.DestinationFontName);
                _invalidator.Invalidate();
                // We have to update our available fonts
                UpdateFonts();
                // If setting this raises SourceFontNameChanged, ViewFontNameChanged recomputes
                // EnableReplace as false because both names now match.
                _view.SourceFontName = _view.DestinationFontName;
            }
        }

        private void UpdateFonts()
        {
            _view.InUseFonts = _fontProvider.GetFontFaces().ToArray();
        }

        public void ShowDialog(IWin32Window parentWindow)
        {
            // The in-use list must be filled before the modal call, which blocks until the dialog
            // closes.
            UpdateFonts();
            _view.ShowDialog(parentWindow);
        }
    }
}
