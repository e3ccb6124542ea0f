/*
 * A factory whose parameterless Create returns an IApplicationRegistration.
 */
namespace Zaldaren.Model;

public interface IApplicationRegistrationFactory
{
    IApplicationRegistration Create();
}
