/*
 * Creates empty XApiStatementData instances. The static creator builds one default factory on
 * first use, without locking, and forwards Create to it.
 */
namespace Zaldaren.Design.Triggers;

public static class XApiStatementDataCreator
{
    static IXApiStatementDataFactory factory;

    static IXApiStatementDataFactory Factory => factory ?? (factory = new XApiStatementDataFactory());

    public static IXApiStatementData Create() => Factory.Create();
}

public sealed class XApiStatementDataFactory : IXApiStatementDataFactory
{
    public IXApiStatementData Create() => new XApiStatementData();
}
