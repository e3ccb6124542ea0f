using System.ComponentModel;
using System.Runtime.CompilerServices;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.ThreeDMedia;

/// <summary>
/// The Format Shape pane's 3D object tab, bound to its inputs: each property reads the selected 3D
/// objects' common value and writes a change to all of them (one undo step each) through
/// <see cref="ThreeDObjectContext"/>. <see cref="RefreshOptions"/> re-reads every value after the
/// selection or its appearances change.
/// </summary>
public sealed class ThreeDObjectViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public bool EnableKeys
    {
        get => ThreeDObjectContext.ThreeDObjectEnableKeys;
        set => Set(EnableKeys, value, v => ThreeDObjectContext.ThreeDObjectEnableKeys = v);
    }

    public bool EnableOrbit
    {
        get => ThreeDObjectContext.ThreeDObjectEnableOrbit;
        set => Set(EnableOrbit, value, v => ThreeDObjectContext.ThreeDObjectEnableOrbit = v);
    }

    public double ModelRotationX
    {
        get => ThreeDObjectContext.ThreeDObjectModelRotX;
        set => Set(ModelRotationX, value, v => ThreeDObjectContext.ThreeDObjectModelRotX = (float)v);
    }

    public double ModelRotationY
    {
        get => ThreeDObjectContext.ThreeDObjectModelRotY;
        set => Set(ModelRotationY, value, v => ThreeDObjectContext.ThreeDObjectModelRotY = (float)v);
    }

    public double ModelRotationZ
    {
        get => ThreeDObjectContext.ThreeDObjectModelRotZ;
        set => Set(ModelRotationZ, value, v => ThreeDObjectContext.ThreeDObjectModelRotZ = (float)v);
    }

    public double ModelPositionX
    {
        get => ThreeDObjectContext.ThreeDObjectModelPosX;
        set => Set(ModelPositionX, value, v => ThreeDObjectContext.ThreeDObjectModelPosX = (float)v);
    }

    public double ModelPositionY
    {
        get => ThreeDObjectContext.ThreeDObjectModelPosY;
        set => Set(ModelPositionY, value, v => ThreeDObjectContext.ThreeDObjectModelPosY = (float)v);
    }

    public double ModelPositionZ
    {
        get => ThreeDObjectContext.ThreeDObjectModelPosZ;
        set => Set(ModelPositionZ, value, v => ThreeDObjectContext.ThreeDObjectModelPosZ = (float)v);
    }

    public double CameraPositionX
    {
        get => ThreeDObjectContext.ThreeDObjectCameraPosX;
        set => Set(CameraPositionX, value, v => ThreeDObjectContext.ThreeDObjectCameraPosX = (float)v);
    }

    public double CameraPositionY
    {
        get => ThreeDObjectContext.ThreeDObjectCameraPosY;
        set => Set(CameraPositionY, value, v => ThreeDObjectContext.ThreeDObjectCameraPosY = (float)v);
    }

    public double CameraPositionZ
    {
        get => ThreeDObjectContext.ThreeDObjectCameraPosZ;
        set => Set(CameraPositionZ, value, v => ThreeDObjectContext.ThreeDObjectCameraPosZ = (float)v);
    }

    public double CameraFov
    {
        get => ThreeDObjectContext.ThreeDObjectFov;
        set => Set(CameraFov, value, v => ThreeDObjectContext.ThreeDObjectFov = v);
    }

    public double CameraZoom
    {
        get => ThreeDObjectContext.ThreeDObjectZoom;
        set => Set(CameraZoom, value, v => ThreeDObjectContext.ThreeDObjectZoom = v);
    }

    /// <summary>Tells the bindings to read every value again.</summary>
    public void RefreshOptions() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));

    /// <summary>
    /// Writes only a changed value, so a binding that pushes back what it just read adds no undo
    /// step.
    /// </summary>
    private void Set<T>(T current, T value, System.Action<T> write, [CallerMemberName] string propertyName = null)
    {
        if (Equals(current, value))
        {
            return;
        }

        write(value);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
