using Zaldaren.Configuration;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Media;
using Zaldaren.Undo;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.UI.Ribbon;

// ReSharper disable once InconsistentNaming
/// <summary>
/// Context class for 3D object menu operations.
/// Provides properties and methods to access and modify 3D object settings.
/// </summary>
internal class ThreeDObjectContext
{
    /// <summary>
    /// Occurs when the 3D object data has changed.
    /// </summary>
    public static event EventHandler? ThreeDObjectChanged;
    
    /// <summary>
    /// Notifies subscribers that the 3D object data has changed.
    /// </summary>
    public static void NotifyThreeDObjectChanged()
    {
        // Raised with a null sender because the event is static. Handlers must read the new state
        // from this class, not from the sender.
        ThreeDObjectChanged?.Invoke(null, EventArgs.Empty);
    }
    
    /// <summary>
    /// Gets a value indicating whether the format context supports 3D objects (only 3D objects are selected).
    /// </summary>
    public static bool SupportsThreeDObjects => 
        ShapesToFormat.Any() && ShapesToFormat.All(shape => shape is IThreeDObjectShape);
    
    /// <summary>
    /// Gets or sets a value indicating whether keys are enabled for the 3D object.
    /// Returns true when all selected 3D objects have keys enabled; false if any has it disabled or when no 3D objects are selected.
    /// </summary>
    public static bool ThreeDObjectEnableKeys
    {
        // True only if every selected 3D object reports true. A null value, a shape with null
        // ModelData, an empty selection or any false all read as false.
        get => GetThreeDObjectProperty(modelData => modelData.EnableKeys);
        // Each setter writes to all selected 3D objects in one undo group by assigning the result
        // of CloneAndUpdate back to ModelData.
        set => SetThreeDObjectProperty(shape => shape.ModelData = shape.ModelData.CloneAndUpdate(md => md.EnableKeys = value));
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether orbit is enabled for the 3D object.
    /// Returns true when all selected 3D objects have orbit enabled; false if any has it disabled or when no 3D objects are selected.
    /// </summary>
    public static bool ThreeDObjectEnableOrbit
    {
        get => GetThreeDObjectProperty(modelData => modelData.EnableOrbit);
        set => SetThreeDObjectProperty(shape => shape.ModelData = shape.ModelData.CloneAndUpdate(md => md.EnableOrbit = value));
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether pan is enabled for the 3D object.
    /// Returns true when all selected 3D objects have pan enabled; false if any has it disabled or when no 3D objects are selected.
    /// </summary>
    public static bool ThreeDObjectEnablePan
    {
        get => GetThreeDObjectProperty(modelData => modelData.EnablePan);
        set => SetThreeDObjectProperty(shape => shape.ModelData = shape.ModelData.CloneAndUpdate(md => md.EnablePan = value));
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether zoom is enabled for the 3D object.
    /// Returns true when all selected 3D objects have zoom enabled; false if any has it disabled or when no 3D objects are selected.
    /// </summary>
    public static bool ThreeDObjectEnableZoom
    {
        get => GetThreeDObjectProperty(modelData => modelData.EnableZoom);
        set => SetThreeDObjectProperty(shape => shape.ModelData = shape.ModelData.CloneAndUpdate(md => md.EnableZoom = value));
    }
    
    /// <summary>
    /// Gets or sets the X-axis rotation of the 3D model in degrees.
    /// Returns the common value when all selected 3D objects have the same rotation;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the rotation to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectModelRotX
    {
        // A real common value of 0 and a mixed selection both read as 0, so this value alone
        // cannot tell them apart.
        get => GetThreeDObjectProperty(modelData => modelData.ModelRotationEuler.X);
        // The with expression replaces only X, and Y and Z keep their current values. Example:
        // rotation (10, 20, 30) set to X = 45 becomes (45, 20, 30).
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.ModelRotationEuler = md.ModelRotationEuler with { X = value }));
    }
    
    /// <summary>
    /// Gets or sets the Y-axis rotation of the 3D model in degrees.
    /// Returns the common value when all selected 3D objects have the same rotation;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the rotation to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectModelRotY
    {
        get => GetThreeDObjectProperty(modelData => modelData.ModelRotationEuler.Y);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.ModelRotationEuler = md.ModelRotationEuler with { Y = value }));
    }
    
    /// <summary>
    /// Gets or sets the Z-axis rotation of the 3D model in degrees.
    /// Returns the common value when all selected 3D objects have the same rotation;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the rotation to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectModelRotZ
    {
        get => GetThreeDObjectProperty(modelData => modelData.ModelRotationEuler.Z);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.ModelRotationEuler = md.ModelRotationEuler with { Z = value }));
    }

    /// <summary>
    /// Gets or sets the X-axis position of the 3D model.
    /// Returns the common value when all selected 3D objects have the same position;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the position to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectModelPosX
    {
        get => GetThreeDObjectProperty(modelData => modelData.ModelPosition.X);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.ModelPosition = md.ModelPosition with { X = value }));
    }
    
    /// <summary>
    /// Gets or sets the Y-axis position of the 3D model.
    /// Returns the common value when all selected 3D objects have the same position;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the position to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectModelPosY
    {
        get => GetThreeDObjectProperty(modelData => modelData.ModelPosition.Y);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.ModelPosition = md.ModelPosition with { Y = value }));
    }
    
    /// <summary>
    /// Gets or sets the Z-axis position of the 3D model.
    /// Returns the common value when all selected 3D objects have the same position;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the position to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectModelPosZ
    {
        get => GetThreeDObjectProperty(modelData => modelData.ModelPosition.Z);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.ModelPosition = md.ModelPosition with { Z = value }));
    }

    /// <summary>
    /// Gets or sets the X-coordinate of the camera's position.
    /// Returns the common value when all selected 3D objects have the same camera position;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the camera position to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectCameraPosX
    {
        get => GetThreeDObjectProperty(modelData => modelData.CameraPosition.X);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.CameraPosition = md.CameraPosition with { X = value }));
    }
    
    /// <summary>
    /// Gets or sets the Y-coordinate of the camera's position.
    /// Returns the common value when all selected 3D objects have the same camera position;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the camera position to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectCameraPosY
    {
        get => GetThreeDObjectProperty(modelData => modelData.CameraPosition.Y);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.CameraPosition = md.CameraPosition with { Y = value }));
    }
    
    /// <summary>
    /// Gets or sets the Z-coordinate of the camera's position.
    /// Returns the common value when all selected 3D objects have the same camera position;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the camera position to all selected 3D objects.
    /// </summary>
    public static float ThreeDObjectCameraPosZ
    {
        get => GetThreeDObjectProperty(modelData => modelData.CameraPosition.Z);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.CameraPosition = md.CameraPosition with { Z = value }));
    }

    /// <summary>
    /// Gets or sets the camera zoom level for the 3D object.
    /// Returns the common value when all selected 3D objects have the same zoom level;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the zoom level to all selected 3D objects.
    /// </summary>
    public static double ThreeDObjectZoom 
    {
        // Values are compared with exact equality. Zooms of 1.0 and 1.0000001 on two objects count
        // as different, so the result is 0.
        get => GetThreeDObjectProperty(modelData => modelData.CameraZoom);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.CameraZoom = md.CameraZoom = value));
    }
    
    /// <summary>
    /// Gets or sets the field of view (FoV) angle of the camera in degrees.
    /// Returns the common value when all selected 3D objects have the same field of view;
    /// otherwise returns 0 if no 3D objects are selected or the values differ.
    /// Setting this property applies the FoV angle to all selected 3D objects.
    /// </summary>
    public static double ThreeDObjectFov
    {
        get => GetThreeDObjectProperty(modelData => modelData.CameraFov);
        set => SetThreeDObjectProperty(shape => shape.ModelData =
            shape.ModelData.CloneAndUpdate(md => md.CameraFov = md.CameraFov = value));
    }

    /// <summary>
    /// Gets a common struct property from all selected 3D objects.
    /// Returns the common value when all selected 3D objects have the same property value; otherwise returns the indeterminate value.
    /// </summary>
    private static T GetThreeDObjectProperty<T>(Func<IThreeDObjectModelData, T?> getValue, T indeterminateValue) where T : struct, IEquatable<T>
    {
        // This is a deferred query, so ShapesToFormat is read again by each Any, First and Any
        // below. Non-3D shapes are skipped, so a mixed selection yields a value from the 3D shapes
        // only.
        var shapes = ShapesToFormat.OfType<IThreeDObjectShape>();
        // If any selected shape has null ModelData, the whole result is indeterminate and no
        // values are compared.
        if (!shapes.Any() || shapes.Any(shape => shape.ModelData == null))
            return indeterminateValue;
        
        // Get the value from the first shape
        var firstShape = shapes.First();
        // Values come from the shape returned by EditingContextShape, not from the selected shape
        // itself.
        var modelData = ((IShape)firstShape).EditingContextShape() is IThreeDObjectShape s ? s.ModelData! : (IThreeDObjectModelData)null!;
        // A null value is treated as indeterminateValue, both here and in the comparison below.
        var result  = getValue(modelData).GetValueOrDefault(indeterminateValue);
        
        // Check if all shapes have the same value
        if (shapes.Any(shape => !EqualityComparer<T>.Default.Equals(getValue((((IShape)shape).EditingContextShape() as IThreeDObjectShape)?.ModelData!).GetValueOrDefault(indeterminateValue), result)))
            return indeterminateValue;
        // Reached only when every 3D shape yields the same value as the first.
        return result;
    }
    
    /// <summary>
    /// Gets a common boolean property from all selected 3D objects.
    /// Returns true when all selected 3D objects have true for this property; false if any has false or when no 3D objects are selected.
    /// </summary>
    private static bool GetThreeDObjectProperty(Func<IThreeDObjectModelData, bool?> getValue)
    {
        // ReSharper disable once NullableWarningSuppressionIsUsed
        return GetThreeDObjectProperty(getValue, false);
    }
    
    /// <summary>
    /// Gets a common double property from all selected 3D objects.
    /// Returns the common value when all selected 3D objects have the same property value; otherwise returns 0.
    /// </summary>
    private static double GetThreeDObjectProperty(Func<IThreeDObjectModelData, double?> getValue)
    {
        // ReSharper disable once NullableWarningSuppressionIsUsed
        return GetThreeDObjectProperty(getValue, 0.0);
    }
    
    /// <summary>
    /// Gets a common float property from all selected 3D objects.
    /// Returns the common value when all selected 3D objects have the same property value; otherwise returns 0.
    /// </summary>
    private static float GetThreeDObjectProperty(Func<IThreeDObjectModelData, float?> getValue)
    {
        // ReSharper disable once NullableWarningSuppressionIsUsed
        return GetThreeDObjectProperty(getValue, 0.0f);
    }

    /// <summary>
    /// Applies a property change to all selected 3D objects within an undo group.
    /// </summary>
    private static void SetThreeDObjectProperty(Action<IThreeDObjectShape> setValue)
    {
        // All changes in this block are recorded under one transaction name. On undo, the callback
        // calls UndoAction on each 3D shape in ShapesToFormat at the time it runs.
        using (var group = UndoManager.BeginUndoGrouping(Properties.Resources.ThreeDObjectTransactionName, () =>
        {
            foreach (var shape in ShapesToFormat.OfType<IThreeDObjectShape>())
                shape.UndoAction();
        }))
        {
            foreach (var shape in ShapesToFormat.OfType<IThreeDObjectShape>())
            {
                // BeginUndoGrouping may return null, and then the values are still changed outside
                // any group. Each shape is added before setValue changes it.
                group?.Add(shape);
                
                // setValue receives the editing-context shape, while the group holds the selected
                // shape.
                if (((IShape)shape).EditingContextShape() is IThreeDObjectShape { ModelData: not null } eShape)
                    setValue(eShape);
            }
            
            // Raised inside the using block, so subscribers run before the group is disposed.
            NotifyThreeDObjectChanged();
        }
    }

    /// <summary>
    /// Resolved from the container on first use and reused afterwards. The container must be built
    /// before any property here is touched.
    /// </summary>
    private static IUndoManagerProvider? provider;

    // Cache the undo manager provider
    private static IUndoManagerProvider UndoManagerProvider =>
        provider ??= ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>();

    /// <summary>
    /// Read on every access, so if the provider swaps its UndoManager, the new one is used without
    /// clearing the cached provider.
    /// </summary>
    private static IUndoManager UndoManager => UndoManagerProvider.UndoManager;

    /// <summary>
    /// Read on every access, so each enumeration sees the selection as it is at that moment.
    /// </summary>
    private static IReadOnlyList<IShape> ShapesToFormat => FormatterContext.ShapesToFormat;
}
