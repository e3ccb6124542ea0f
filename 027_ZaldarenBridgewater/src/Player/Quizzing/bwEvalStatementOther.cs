/*
 * Evaluate statement with no data, written as an empty other element.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwEvalStatementOther : bwEvalStatement
    {
        public const string XML_NODE_NAME = "other";

        public bwEvalStatementOther()
        { }
    }
}
