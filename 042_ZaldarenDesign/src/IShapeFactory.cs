/*
 * Internal contract for producing IShape instances, with every overload taking an initializer
 * callback typed to the concrete shape class.
 */
using System;
namespace Zaldaren.Design;

internal interface IShapeFactory
{
	TShape Create<TShape>(Action<TShape> initializeAction) where TShape : class, IShape;

	TShape Create<TShape>(TShape shape, Action<TShape> initializeAction) where TShape : class, IShape;

	TShape CreateShape<TShape>(Action<TShape> initializeAction) where TShape : class, IShape;
}
