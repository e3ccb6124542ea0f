/*
 * Variable replacement result that also records the variable's name and the Range it covers. The
 * second constructor copies Value, IsValid and Exists from an existing replacement.
 */
using System;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    public sealed class VariableReplacementRange : VariableReplacement
    {
        #region Construction

        public VariableReplacementRange(string name, Range range, string value, bool isValid, bool exists)
            : base(value, isValid, exists)
        {
            Name = name;
            Range = range;
        }

        public VariableReplacementRange(string name, Range range, VariableReplacement replacement)
            : this(name, range, replacement.Value, replacement.IsValid, replacement.Exists)
        {
        }

        #endregion

        #region Public Properties

        public Range Range { get; }
        public string Name { get; }

        #endregion
    }
}
