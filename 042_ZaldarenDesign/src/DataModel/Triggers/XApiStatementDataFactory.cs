/*
 * Factory that returns a new XApiStatementData, built with its parameterless constructor, on every
 * Create call.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.DataModel.Triggers
{
    public sealed class XApiStatementDataFactory : IXApiStatementDataFactory
    {
        public IXApiStatementData Create()
        {
            return new XApiStatementData();
        }
    }
}
