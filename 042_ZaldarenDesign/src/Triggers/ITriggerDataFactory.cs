/*
 * Factory whose single Create method returns an ITriggerData.
 */
namespace Zaldaren.Design.Triggers;

public interface ITriggerDataFactory
{
    ITriggerData Create();
}
