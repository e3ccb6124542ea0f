/*
 * Declares ICustomActionData creation overloads, where the optional initializer is the
 * System.Action<T> delegate and not this namespace's Action enum.
 */
using System;
namespace Zaldaren.Design.Triggers;

public interface ICustomActionDataFactory
{
    ICustomActionData Create(Action<ICustomActionData> initializeCustomActionData = null);
    ICustomActionData Create(Guid guid, string enumName, Action<ICustomActionData> initializeCustomActionData = null);
    ICustomActionData Create(Guid guid, string enumName, string stringData);
}
