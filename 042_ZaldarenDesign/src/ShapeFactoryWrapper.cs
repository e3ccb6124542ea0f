using System;
namespace Zaldaren.Design;

/// <summary>
/// A wrapper around <see cref="ShapeFactory"/> to avoid polluting it.
/// </summary>
/// <seealso cref="Zaldaren.Design.IShapeFactory" />
internal sealed class ShapeFactoryWrapper : IShapeFactory
{
    /// <summary>
    /// Creates a new instance of the shape class <typeparamref name="TShape"/> and initializes it given a supplied
    /// callback.
    /// </summary>
    /// <typeparam name="TShape">The type of shape this method will create.</typeparam>
    /// <param name="initializeAction">
    /// An <see cref="Action{TShape}"/> containing the code to run.
    /// </param>
    /// <returns>An instance of the shape given by the supplied type.</returns>
    public TShape Create<TShape>(Action<TShape> initializeAction) where TShape : class, IShape
    {
        // The factory works on untyped shapes, so the callback and the result are cast back to
        // TShape; the created shape must be a TShape or the cast throws.
        return (TShape)ShapeFactory.Create(typeof(TShape), shape => initializeAction((TShape)shape));
    }

    /// <summary>
    /// Creates a new shape from the specified shape and initializes it given a supplied <paramref name="initializeAction" />.
    /// </summary>
    /// <typeparam name="TShape">The type of shape this method will create.</typeparam>
    /// <param name="shape">The shape to copy from</param>
    /// <param name="initializeAction">An initialize action.</param>
    /// <returns>
    /// The newly <see cref="IShape" />
    /// </returns>
    public TShape Create<TShape>(TShape shape, Action<TShape> initializeAction) where TShape : class, IShape
    {
        // Passes straight through to the factory's copy overload; the copy source and its
        // initializer keep their static type.
        return ShapeFactory.Create(shape, initializeAction);
    }

    /// <summary>
    /// Creates a new shape of the specified type using a generic type parameter and applies an initialization action.
    /// </summary>
    /// <typeparam name="TShape">The type of shape to create.</typeparam>
    /// <param name="initializeAction">An action to perform on the new shape immediately after creation.</param>
    /// <returns>A new <typeparamref name="TShape"/> instance create, after it has been initialised.</returns>
    public TShape CreateShape<TShape>(Action<TShape> initializeAction)  where TShape : class, IShape
    {
        // Forwards to the factory's generic entry point, so no runtime type argument or cast is
        // involved here.
        return ShapeFactory.CreateShape<TShape>(initializeAction);
    }
}
