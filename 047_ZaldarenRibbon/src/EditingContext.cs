using System;
using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Ribbon;

using Zaldaren.Ribbon.Controls;

/// <summary>
/// Represents a editing context displayed in the caption bar of a ribbon form.
/// </summary>
[TypeConverter(typeof(EditingContextConverter))]
[DefaultProperty("Text")]
public class EditingContext {

    private string text = string.Empty;
    private string reference = string.Empty;
    private Color color = Color.Transparent;
    private object tag;
    private Ribbon ribbon;
    internal RibbonTab lastSelectedTab;
    internal bool used;

    /// <summary>
    /// Initializes a new instance of the <see cref="EditingContext"/> class.
    /// </summary>
    public EditingContext() {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EditingContext"/> class.
    /// </summary>
    public EditingContext(string text) {
        Text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EditingContext"/> class.
    /// </summary>
    public EditingContext(string text, string reference, Color color) : this(text) {
        Reference = reference;
        Color = color;
    }

    /// <summary>
    /// Returns a <see cref="String"/> that represents the current <see cref="Object"/>.
    /// </summary>
    public override string ToString() {
        return Text;
    }

    /// <summary>
    /// Gets the <see cref="Zaldaren.Ribbon.Controls.Ribbon"/> that contains this context.
    /// </summary>
    [Browsable(false)]
    public Ribbon Ribbon {
        get {
            return ribbon;
        }
    }

    internal void SetRibbon(Ribbon ribbon) {
        this.ribbon = ribbon;
    }

    /// <summary>
    /// Gets or sets the editing context color.
    /// </summary>
    [Category("Appearance")]
    [Description("The color that represents the editing context.")]
    public Color Color {
        get {
            return color;
        }
        set {
            color = value;
            if (Ribbon != null) {
                Ribbon.NotifyEditingContextChanged(this);
            }
        }
    }

    /// <summary>
    /// Gets or sets the editing context reference.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue("")]
    [Description("A reference for the editing context.")]
    public string Reference {
        get {
            return reference;
        }
        set {
            if (value == null) {
                value = string.Empty;
            }
            // References are stored upper-case, so lookups through the collection must use
            // upper-case keys.
            value = value.ToUpper();
            reference = value;
            if (Ribbon != null) {
                // A reference change rebuilds the whole lookup table, while a colour or text
                // change only notifies about this context.
                Ribbon.EditingContexts.OnEditingContextsChanged();
            }
        }
    }

    /// <summary>
    /// Gets or sets the text that is shown for the context.
    /// </summary>
    [Localizable(true)]
    [Category("Appearance")]
    [DefaultValue("")]
    [Description("The text that represents the editing context.")]
    public virtual string Text {
        get { return text; }
        set {
            if (value != text) {
                if (value == null) {
                    value = string.Empty;
                }
                text = value;
                // When no reference has been set, one is derived from the text's letters and
                // digits. Example: "Table Tools" becomes "TABLETOOLS". Once set, it is not
                // re-derived on later text changes.
                if (Reference.Length == 0) {
                    for (var i = 0; i < Text.Length; i++) {
                        if (char.IsLetterOrDigit(text, i)) {
                            // Writes the field directly, so the collection's lookup is rebuilt
                            // after the loop.
                            reference += char.ToUpper(text[i]);
                        }
                    }
                    if (Ribbon != null && Reference.Length != 0) {
                        Ribbon.EditingContexts.OnEditingContextsChanged();
                    }
                }
                if (Ribbon != null) {
                    Ribbon.NotifyEditingContextChanged(this);
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the object that contains data related to the <see cref="EditingContext"/>.
    /// </summary>
    [DefaultValue(typeof(object), null)]
    [Browsable(false)]
    public object Tag {
        get {
            return tag;
        }
        set {
            tag = value;
        }
    }
}
