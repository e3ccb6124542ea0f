/*
 * Target context for an error state, adding message text, link text and URL, and a retry flag.
 */
using System;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface IErrorTargetContext : ITargetContext
    {
        bool CanRetry { get; }
        string Text { get; }
        string LinkText { get; }
        Uri LinkUrl { get; }
    }
}
