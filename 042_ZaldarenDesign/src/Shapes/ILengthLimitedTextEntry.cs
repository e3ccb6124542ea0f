/*
 * Text entry that adds a settable maximum length to the base contract.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    public interface ILengthLimitedTextEntry : ITextEntryBase
    {
        #region Properties

        int MaxLength { get; set; }

        #endregion
    }
}
