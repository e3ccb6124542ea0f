using Autofac;
using Autofac.Core.Activators.Reflection;

namespace Zaldaren.Configuration;

/// <summary>
/// Marks how a registered item may change: <see cref="Static"/> items are fixed at start up,
/// <see cref="Dynamic"/> items may be reconfigured later.
/// </summary>
public interface IMutability
{
}

/// <summary>
/// Describes whether the system can be reconfigured once set up, or if it can only be configured during start
/// up.
/// The system will automatically reconfigure whenever possible changes are made to registered items.
/// </summary>
public sealed class Dynamic : IMutability
{
}

/// <summary>
/// Describes whether the system can be reconfigured once set up, or if it can only be configured during start
/// up.
/// The system will automatically reconfigure whenever possible changes are made to registered items.
/// </summary>
public sealed class Static : IMutability
{
}
