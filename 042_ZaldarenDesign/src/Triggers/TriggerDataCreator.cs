/*
 * Hands out new ITriggerData objects through one shared factory, which is created on first use as
 * a TriggerDataFactory.
 */
namespace Zaldaren.Design.Triggers
{
    public static class TriggerDataCreator
    {
        static ITriggerDataFactory factory;

        static ITriggerDataFactory Factory => factory ??= new TriggerDataFactory();

        public static ITriggerData Create()
        {
            return Factory.Create();
        }
    }
}
