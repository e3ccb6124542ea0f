#region

using System;

#endregion

namespace Zaldaren.Design.Triggers;

/// <summary>
/// A static entry point that hands creation to a lazily built factory.
/// </summary>
public static class CustomActionDataCreator
{
    #region Fields

    /// <summary>
    /// Created on first use and never replaced. The lazy assignment is not synchronized, so
    /// concurrent first calls may each build a factory.
    /// </summary>
    private static ICustomActionDataFactory factory;

    #endregion

    #region Properties

    /// <summary>
    ///   Gets the factory.
    /// </summary>
    /// <value>The factory.</value>
    private static ICustomActionDataFactory Factory => factory ??= new CustomActionDataFactory();

    #endregion

    #region Public Methods and Operators

    /// <summary>
    ///   Creates the specified action data.
    /// </summary>
    /// <returns></returns>
    public static ICustomActionData Create(Action<ICustomActionData> initializeCustomActionData = null)
    {
        // The optional callback runs on the new instance before it is returned.
        return Factory.Create(initializeCustomActionData);
    }

    /// <summary>
    ///   Creates custom action data for the specified <see cref="Guid" />
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="enumName"></param>
    /// <returns></returns>
    public static ICustomActionData Create(Guid guid, string enumName, Action<ICustomActionData> initializeCustomActionData = null)
    {
        return Factory.Create(guid, enumName, initializeCustomActionData);
    }

    /// <summary>
    ///   Creates custom action data for the specified <see cref="Guid" />
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="enumName"></param>
    /// <returns></returns>
    public static ICustomActionData Create(Guid guid, string enumName, string stringData)
    {
        return Factory.Create(guid, enumName, stringData);
    }

    #endregion
}
