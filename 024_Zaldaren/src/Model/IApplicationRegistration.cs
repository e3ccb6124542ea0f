/*
 * A read-only registration record exposing contact details, postal address, serial number,
 * hardware id, continuity id and activation code as strings. ReferenceId is the only int member.
 */
namespace Zaldaren.Model;

public interface IApplicationRegistration
{
    string FirstName { get; }

    string LastName { get; }

    string Email { get; }

    string Phone { get; }

    string Company { get; }

    string Title { get; }

    string Street1 { get; }

    string Street2 { get; }

    string City { get; }

    string Country { get; }

    string State { get; }

    string Postal { get; }

    string SerialNumber { get; }

    string HardwareId { get; }

    int ReferenceId { get; }
    
    string ContinuityId { get; }
    
    string ActivationCode { get; }

}
