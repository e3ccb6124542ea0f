/*
 * Plain holder for a variable's name, path and type, with no checks.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers
{
    public sealed class VariableInfo
    {

        public string Name { get; set; }

        public string Path { get; set; }

        public VariableType Type { get; set; }
    }
 
}
