/*
 * Factory whose single Create method returns an IXApiStatementData.
 */
namespace Zaldaren.Design.Triggers;

public interface IXApiStatementDataFactory
{
    IXApiStatementData Create();
}
