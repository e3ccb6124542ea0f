using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using System;
using System.Xml.Linq;


namespace Zaldaren.Design.Shapes;

/// <summary>
/// Thin entry points that forward to ShapeRendererFactory or build renderers by reflection.
/// </summary>
public static class ShapeRendererCreator
{
	public static global::Zaldaren.Design.Shapes.IShapeRenderer Create(global::System.Xml.Linq.XElement xelement, global::Zaldaren.Runtime.Serialization.IXContext context)
	{
		return global::Zaldaren.Design.ShapeRendererFactory.Create(xelement, context);
	}

/// <summary>
/// Maps the enum to a concrete type and then constructs it with args, so args must match one of
/// that type's constructors.
/// </summary>
public static global::Zaldaren.Design.Shapes.IShapeRenderer Create(global::Zaldaren.Design.ShapeRendererType shapeRendererType, params object[] args)
	{
		return Create(TypeFromShapeRendererType(shapeRendererType), args);
	}

	/// <summary>
	/// Creates a polygon based shape renderer using the existing geometry, picture, image brush, outline and effects.
	/// </summary>
	public static global::Zaldaren.Design.Shapes.IShapeRenderer CreatePolygonShapeRendererForPictureShape(global::Zaldaren.Design.IShape shape, int sides)
	{
		// The Polygon renderer type must have a constructor taking (IShape, int); otherwise
		// Activator throws at runtime.
		return (global::Zaldaren.Design.Shapes.IShapeRenderer)global::System.Activator.CreateInstance(TypeFromShapeRendererType(global::Zaldaren.Design.ShapeRendererType.Polygon), shape, sides);
	}

	/// <summary>
	/// Creates a star shaped renderer using the existing geometry, picture, image brush, outline and effects.
	/// </summary>
	public static global::Zaldaren.Design.Shapes.IShapeRenderer CreateStarShapeRendererForPictureShape(global::Zaldaren.Design.IShape shape, int starPoints)
	{
		return (global::Zaldaren.Design.Shapes.IShapeRenderer)global::System.Activator.CreateInstance(TypeFromShapeRendererType(global::Zaldaren.Design.ShapeRendererType.Star), shape, starPoints);
	}

/// <summary>
	/// Creates a new instance of an IShapeRenderer using the type and arguments.
	/// </summary>
	public static global::Zaldaren.Design.Shapes.IShapeRenderer Create(global::System.Type type, params object[] args)
	{
		// A null type, or one that does not implement IShapeRenderer, yields null instead of
		// throwing; callers must check the result.
		if (type == null)
		{
			return null;
		}

		if (!typeof(global::Zaldaren.Design.Shapes.IShapeRenderer).IsAssignableFrom(type))
		{
			return null;
		}

		// Constructor lookup matches args by runtime type; a mismatch throws
		// MissingMethodException.
		return (global::Zaldaren.Design.Shapes.IShapeRenderer)global::System.Activator.CreateInstance(type, args);
	}

	/// <summary>
	/// Gets the renderer type for the ShapeRendererType.
	/// </summary>
	public static global::System.Type TypeFromShapeRendererType(global::Zaldaren.Design.ShapeRendererType shapeRendererType)
	{
		return global::Zaldaren.Design.ShapeRendererFactory.TypeFromShapeRendererType(shapeRendererType);
	}
}
