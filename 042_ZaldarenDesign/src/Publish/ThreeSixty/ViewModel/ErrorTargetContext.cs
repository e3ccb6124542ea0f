/*
 * Base for target contexts that represent errors: IsValid is fixed at false, and subclasses supply
 * the retry flag, message and help link.
 */
using System;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal abstract class ErrorTargetContext : ITargetContext, IErrorTargetContext
{
    public bool IsValid => false;

    public abstract bool CanRetry { get; }

    public abstract string Text { get; }

    public abstract string LinkText { get; }

    public abstract Uri LinkUrl { get; }
}
