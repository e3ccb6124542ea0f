/*
 * Commands that open a fixed URI through a URL handler; the subclass resolves its URI once, at
 * construction, from an in-product content id.
 */
using System;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public sealed class NavigateToInProductContentCommand : NavigateToUrlCommand
    {
        /// <summary>
        /// The Uri constructor throws on a null or malformed string, so a bad URL fails
        /// construction rather than Execute.
        /// </summary>
        public NavigateToInProductContentCommand(InProductContentId inProductContentId, IInProductContent inProductContent, IUrlHandler urlHandler)
            : base(urlHandler, new Uri(inProductContent.GetUrl(inProductContentId, false)))
        {

        }
    }

    public class NavigateToUrlCommand : ICommand
    {
        readonly IUrlHandler _urlHandler;

        readonly Uri _uri;

        public NavigateToUrlCommand(IUrlHandler urlHandler, Uri uri)
        {
            _urlHandler = urlHandler;
            _uri = uri;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are neither stored nor raised because the URI is readonly, so the
            // CanExecute answer never changes.
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return _uri != null;
        }

        public void Execute(object parameter)
        {
            _urlHandler.Open(_uri, true);
        }
    }
}
