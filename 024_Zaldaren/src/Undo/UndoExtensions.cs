using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace Zaldaren.Undo;

/// <summary>
/// The undo manager of the open document, and the undo registration of an undoable object's
/// property changes: the change is made and the way back is registered with the undo manager;
/// undoing it sets the old value the same way, which records the redo.
/// </summary>
public static class UndoExtensions
{
    /// <summary>
    /// The undo manager of the open document, from the program's container; null when none is registered.
    /// </summary>
    public static IUndoManager UndoManager => ContainerFactoryBase.Container?.ResolveOptional<IUndoManagerProvider>()?.UndoManager;

    /// <summary>
    /// Sets the property that <paramref name="property"/> reads (a settable property or field) to
    /// <paramref name="value"/>, converted to the property's type as an assignment would, and
    /// registers the way back.
    /// </summary>
    public static void RegisterUndo<TProperty, TValue>(this UndoableObject owner, Expression<Func<TProperty>> property, TValue value, [CallerMemberName] string actionName = null)
    {
        var convert = Expression.Lambda<Func<TProperty>>(Expression.Convert(Expression.Constant(value, typeof(TValue)), typeof(TProperty))).Compile();
        owner.RegisterUndo(CreateSetter(property), property.Compile(), convert(), actionName);
    }

    /// <summary>
    /// Sets the value through <paramref name="setter"/> and registers setting the value that
    /// <paramref name="getter"/> read before; an unchanged value registers nothing.
    /// </summary>
    public static void RegisterUndo<T>(this UndoableObject owner, Action<T> setter, Func<T> getter, T value, [CallerMemberName] string actionName = null)
    {
        var oldValue = getter();
        if (Equals(oldValue, value))
        {
            return;
        }

        setter(value);
        owner.RegisterUndo(undoValue => owner.RegisterUndo(setter, getter, undoValue, actionName), oldValue, actionName);
    }

    /// <summary>
    /// Registers <paramref name="undoAction"/> with <paramref name="value"/> as the way back of a
    /// change already made.
    /// </summary>
    public static void RegisterUndo<T>(this UndoableObject owner, Action<T> undoAction, T value, [CallerMemberName] string actionName = null)
    {
        if (!owner.CanRegisterUndo)
        {
            return;
        }

        owner.UndoManager?.RegisterUndo(owner as ISerializable, undoAction, value, owner.UndoActionName ?? actionName);
    }

    /// <summary>
    /// Snapshots an undoable object that is its own history data before it is changed.
    /// </summary>
    public static void RegisterUndo(this UndoableObject owner, [CallerMemberName] string actionName = null)
    {
        var manager = owner.UndoManager;
        if (!owner.CanRegisterUndo || manager == null || !manager.IsUndoRegistrationEnabled || owner is not IHistoryData data)
        {
            return;
        }

        using (var group = manager.BeginUndoGrouping(owner.UndoActionName ?? actionName))
        {
            group.Add(data);
        }
    }

    private static Action<T> CreateSetter<T>(Expression<Func<T>> property)
    {
        if (property.Body is not MemberExpression member)
        {
            throw new ArgumentException("The expression must read a property or field.", nameof(property));
        }

        var target = member.Expression == null ? null : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
        return member.Member switch
        {
            PropertyInfo propertyInfo => value => propertyInfo.SetValue(target, value),
            FieldInfo fieldInfo => value => fieldInfo.SetValue(target, value),
            _ => throw new ArgumentException("The expression must read a property or field.", nameof(property))
        };
    }
}
