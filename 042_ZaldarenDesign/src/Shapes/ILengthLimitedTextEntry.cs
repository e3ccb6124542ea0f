using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ProjectVisitor;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Rendering.Text;
using Zaldaren.Runtime.Rendering.Text;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    public interface ILengthLimitedTextEntry : ITextEntryBase
    {
        #region Properties

        /// <summary>
        /// The most characters a learner can enter.
        /// </summary>
        int MaxLength { get; set; }

        #endregion
    }
}
