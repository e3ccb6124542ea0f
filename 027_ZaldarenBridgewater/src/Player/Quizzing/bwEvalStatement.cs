/*
 * Empty base type for the statements an evaluate block holds.
 */
namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public class bwEvalStatement : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwEvalStatement() { }
    }
}
