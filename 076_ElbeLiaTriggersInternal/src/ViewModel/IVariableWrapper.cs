/*
 * A variable that also exposes its underlying legacy variable and a results flag.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface IVariableWrapper : IVariable
    {
        bool IsResults { get; }

        IVariable LegacyVariable { get; }
    }
}
