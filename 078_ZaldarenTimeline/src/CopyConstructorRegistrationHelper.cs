/*
 * Registers a copy factory with ObjectCloner for each of six timeline model and collection types,
 * so that cloning an instance of one of these types can call its copy constructor. Each factory
 * takes the source object and the copy options, casts the source to the registered type, and
 * passes both to that type's copy constructor. The registrations run whenever an instance is
 * constructed, and the class attribute also names the registration method.
 */
using Zaldaren.Configuration;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Timeline;

/// <summary>
/// Helper for registering copy constructors with Zaldaren.Configuration.ObjectCloner
/// </summary>
[CopyConstructorRegistrationAttribute(RegistrationMethodName = nameof(RegisterCopyConstructors))]
public sealed class CopyConstructorRegistrationHelper {

    /// <summary>
    /// Constructor to satisfy the helper convention.
    /// </summary>
    public CopyConstructorRegistrationHelper() {
        // Registration happens as part of construction, so creating the helper is enough to
        // populate ObjectCloner.
        RegisterCopyConstructors();
    }

    /// <summary>
    /// Registers copy constructors with Zaldaren.Configuration.ObjectCloner
    /// </summary>
    private void RegisterCopyConstructors() {
        // The cast relies on ObjectCloner passing a source of the registered type; any other
        // object makes the cast throw InvalidCastException before the copy constructor is reached.
        ObjectCloner.RegisterConstructor(typeof(Model.Collections.TimeLayerContextCollection), (other, copyOptions) => {
            return new Model.Collections.TimeLayerContextCollection((Model.Collections.TimeLayerContextCollection)other, copyOptions);
        });
        ObjectCloner.RegisterConstructor(typeof(Model.FixedDurationTimeLayerContext), (other, copyOptions) => {
            return new Model.FixedDurationTimeLayerContext((Model.FixedDurationTimeLayerContext)other, copyOptions);
        });
        ObjectCloner.RegisterConstructor(typeof(Model.TimeLayerContext), (other, copyOptions) => {
            return new Model.TimeLayerContext((Model.TimeLayerContext)other, copyOptions);
        });
        ObjectCloner.RegisterConstructor(typeof(Model.TimelineCuePoint), (other, copyOptions) => {
            return new Model.TimelineCuePoint((Model.TimelineCuePoint)other, copyOptions);
        });
        ObjectCloner.RegisterConstructor(typeof(Model.TimelineCuePoints), (other, copyOptions) => {
            return new Model.TimelineCuePoints((Model.TimelineCuePoints)other, copyOptions);
        });
        ObjectCloner.RegisterConstructor(typeof(Model.TimeManagerTimingProperties), (other, copyOptions) => {
            return new Model.TimeManagerTimingProperties((Model.TimeManagerTimingProperties)other, copyOptions);
        });
    }
}
