#region

using System;

#endregion

namespace Zaldaren.Design.Triggers;

/// <summary>
///   CustomActionDataFactory.cs Class
/// </summary>
public sealed class CustomActionDataFactory : ICustomActionDataFactory
{
    #region Public Methods and Operators

    /// <summary>
    ///   Creates the specified action data.
    /// </summary>
    /// <returns></returns>
    public ICustomActionData Create(Action<ICustomActionData> initializeCustomActionData = null)
    {
        // The callback, when given, runs before the caller receives the instance, so values it
        // sets are already in place on return.
        var customData = new CustomActionData();
        initializeCustomActionData?.Invoke(customData);
        return customData;
    }

    /// <summary>
    ///   Creates a new custom action data.
    /// </summary>
    /// <param name="guid">The guid.</param>
    /// <param name="enumName">Name of the enum.</param>
    /// <returns></returns>
    public ICustomActionData Create(Guid guid, string enumName, Action<ICustomActionData> initializeCustomActionData = null)
    {
        var customData = new CustomActionData(guid, enumName);
        initializeCustomActionData?.Invoke(customData);
        return customData;
    }

    /// <summary>
    ///   Creates custom action data for the specified <see cref="Guid" />
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="enumName"></param>
    /// <returns></returns>
    public ICustomActionData Create(Guid guid, string enumName, string stringData)
    {
        // This overload takes no callback, so the returned instance only has the three values
        // passed in.
        return new CustomActionData(guid, enumName, stringData);
    }

    #endregion
}
