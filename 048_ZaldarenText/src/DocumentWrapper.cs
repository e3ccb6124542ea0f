using System;

namespace Zaldaren.Text;

/// <summary>
/// An <see cref="IDocument"/> that wraps another document.
/// </summary>
public class DocumentWrapper : DocumentBase
{
    #region Fields

    /// <summary>
    /// The wrapped document, set once in the constructor and never null.
    /// </summary>
    readonly IDocument inner;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentWrapper"/> class.
    /// </summary>
    /// <param name="inner">The document to wrap.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="inner"/> is <see langword="null" />.
    /// </exception>
    public DocumentWrapper(IDocument inner)
    {
        if (inner is null)
        {
            throw new ArgumentNullException("inner");
        }

        this.inner = inner;
        // The wrapper subscribes strongly to the inner document, so the inner document keeps this
        // wrapper alive and never unsubscribes it.
        Inner.Changed += OnInnerChanged;
    }

    #endregion Constructors

    #region Properties (Protected)

    /// <summary>
    /// Gets the wrapped document.
    /// </summary>
    protected IDocument Inner => inner;

    #endregion Properties (Protected)

    #region Methods (Protected)

    /// <summary>
    /// Called when the wrapped document has changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The <see cref="DocumentChangedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnInnerChanged(object? sender, DocumentChangedEventArgs args)
    {
        // Passes the inner args through unchanged, so listeners of the wrapper see the same event
        // data as listeners of the inner document.
        FireChanged(args);
    }

    #endregion Methods (Protected)

    #region IDocument Members

    /// <summary>
    /// Gets the document content.
    /// </summary>
    [CLSCompliant(false)]
    public override IContent Content => Inner.Content;

    /// <summary>
    /// Gets the theme-backed defaults for this document.
    /// </summary>
    [CLSCompliant(false)]
    public override IDynamicBlockStyle ThemeStyle => Inner.ThemeStyle;

    #endregion IDocument Members
}
