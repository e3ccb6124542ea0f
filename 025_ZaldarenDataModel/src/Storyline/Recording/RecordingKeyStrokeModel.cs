using System.Windows.Forms;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// Recording keystroke class.
/// </summary>
[Schema("key")]
public sealed class RecordingKeyStrokeModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets a value indicating whether isShiftDown.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is shift down]; otherwise, <c>false</c>.
    /// </value>
    [Schema("shift")]
    public BooleanValue IsShiftDown { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether isControlDown.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is control down]; otherwise, <c>false</c>.
    /// </value>
    [Schema("ctrl")]
    public BooleanValue IsControlDown { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether isAltDown.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is alt down]; otherwise, <c>false</c>.
    /// </value>
    [Schema("alt")]
    public BooleanValue IsAltDown { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether isAsciiControl.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is ascii control]; otherwise, <c>false</c>.
    /// </value>
    [Schema("ascii")]
    public BooleanValue IsAsciiControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether isControl.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is control]; otherwise, <c>false</c>.
    /// </value>
    [Schema("control")]
    public BooleanValue IsControl { get; set; }

    /// <summary>
    /// Gets or sets the character code.
    /// </summary>
    /// <value>The character code.</value>
    [Schema("char")]
    public Int32Value CharacterCode { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="Keys"/>.
    /// </summary>
    /// <value>The key.</value>
    [Schema("key")]
    public EnumValue<Keys> Key { get; set; }

    /// <summary>
    /// Leaf element; modifier flags, character code and Keys value are all stored as attributes.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<RecordingKeyStrokeModel>(deep);
    }
}
