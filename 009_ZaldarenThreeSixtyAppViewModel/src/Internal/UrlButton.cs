/*
 * Defines a button that opens a URL through the URL handler; it is always visible and can always
 * execute.
 */
using System;
using System.Windows;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal class UrlButton : IButton
    {
        private readonly IUrlHandler urlHandler;
        /// <summary>
        /// This provider is called on every Execute, so the URL is resolved when the button is
        /// clicked, not at construction.
        /// </summary>
        private readonly Func<Uri> uriProvider;

        public Visibility Visibility => Visibility.Visible;

        public string Text { get; }

        public UrlButton(IUrlHandler urlHandler, Func<Uri> uriProvider, string text)
        {
            this.urlHandler = urlHandler;
            this.uriProvider = uriProvider;
            Text = text;
        }

        /// <summary>
        /// This event is never raised, because CanExecute always returns true.
        /// </summary>
        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter)
        {
            urlHandler.Open(uriProvider(), true);
        }
    }
}
