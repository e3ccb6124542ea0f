using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.ThreeDMedia;

/// <summary>
/// The settings and transforms of a 3D object: what the learner may do with it (orbit, keys, pan,
/// zoom), its animation and shadow, and where its model and camera stand. Saved in the project
/// (XML and binary) and handed to the editor page and the player.
/// </summary>
[Serializable]
public sealed class ThreeDObjectModelData : IThreeDObjectModelData, ISerializable
{
    private static class SerializationConstants
    {
        public const string EnableOrbit = "enableOrbit";
        public const string EnableKeys = "enableKeys";
        public const string EnablePan = "enablePan";
        public const string EnableZoom = "enableZoom";
        public const string Animation = "animation";
        public const string Shadow = "shadow";
        public const string AiGenerated = "aiGenerated";
        public const string ModelRotation = "modelRotation";
        public const string ModelRotationEuler = "modelRotationEuler";
        public const string ModelPosition = "modelPosition";
        public const string CameraRotation = "cameraRotation";
        public const string CameraPosition = "cameraPosition";
        public const string CameraFov = "cameraFov";
        public const string CameraZoom = "cameraZoom";
    }

    public ThreeDObjectModelData()
    {
    }

    public ThreeDObjectModelData(XElement xelement, IXContext context)
    {
        EnableOrbit = ReadBool(xelement, SerializationConstants.EnableOrbit, EnableOrbit);
        EnableKeys = ReadBool(xelement, SerializationConstants.EnableKeys, EnableKeys);
        EnablePan = ReadBool(xelement, SerializationConstants.EnablePan, EnablePan);
        EnableZoom = ReadBool(xelement, SerializationConstants.EnableZoom, EnableZoom);
        AiGenerated = ReadBool(xelement, SerializationConstants.AiGenerated, AiGenerated);
        Animation = (string)xelement.Attribute(SerializationConstants.Animation) ?? Animation;
        Shadow = (string)xelement.Attribute(SerializationConstants.Shadow) ?? Shadow;
        ModelRotation = ToQuaternion(ParseFloats((string)xelement.Attribute(SerializationConstants.ModelRotation)), ModelRotation);
        ModelRotationEuler = ToVector3(ParseFloats((string)xelement.Attribute(SerializationConstants.ModelRotationEuler)), ModelRotationEuler);
        ModelPosition = ToVector3(ParseFloats((string)xelement.Attribute(SerializationConstants.ModelPosition)), ModelPosition);
        CameraRotation = ToQuaternion(ParseFloats((string)xelement.Attribute(SerializationConstants.CameraRotation)), CameraRotation);
        CameraPosition = ToVector3(ParseFloats((string)xelement.Attribute(SerializationConstants.CameraPosition)), CameraPosition);
        CameraFov = ReadDouble(xelement, SerializationConstants.CameraFov, CameraFov);
        CameraZoom = ReadDouble(xelement, SerializationConstants.CameraZoom, CameraZoom);
    }

    public ThreeDObjectModelData(ThreeDObjectModelData other, CopyOptions copyOptions)
    {
        CopyFrom(other);
    }

    private ThreeDObjectModelData(SerializationInfo info, StreamingContext context)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case SerializationConstants.EnableOrbit: EnableOrbit = Convert.ToBoolean(entry.Value, CultureInfo.InvariantCulture); break;
                case SerializationConstants.EnableKeys: EnableKeys = Convert.ToBoolean(entry.Value, CultureInfo.InvariantCulture); break;
                case SerializationConstants.EnablePan: EnablePan = Convert.ToBoolean(entry.Value, CultureInfo.InvariantCulture); break;
                case SerializationConstants.EnableZoom: EnableZoom = Convert.ToBoolean(entry.Value, CultureInfo.InvariantCulture); break;
                case SerializationConstants.AiGenerated: AiGenerated = Convert.ToBoolean(entry.Value, CultureInfo.InvariantCulture); break;
                case SerializationConstants.Animation: Animation = (string)entry.Value ?? string.Empty; break;
                case SerializationConstants.Shadow: Shadow = (string)entry.Value ?? string.Empty; break;
                case SerializationConstants.ModelRotation: ModelRotation = ToQuaternion(ParseFloats((string)entry.Value), ModelRotation); break;
                case SerializationConstants.ModelRotationEuler: ModelRotationEuler = ToVector3(ParseFloats((string)entry.Value), ModelRotationEuler); break;
                case SerializationConstants.ModelPosition: ModelPosition = ToVector3(ParseFloats((string)entry.Value), ModelPosition); break;
                case SerializationConstants.CameraRotation: CameraRotation = ToQuaternion(ParseFloats((string)entry.Value), CameraRotation); break;
                case SerializationConstants.CameraPosition: CameraPosition = ToVector3(ParseFloats((string)entry.Value), CameraPosition); break;
                case SerializationConstants.CameraFov: CameraFov = Convert.ToDouble(entry.Value, CultureInfo.InvariantCulture); break;
                case SerializationConstants.CameraZoom: CameraZoom = Convert.ToDouble(entry.Value, CultureInfo.InvariantCulture); break;
            }
        }
    }

    public bool EnableOrbit { get; set; } = true;

    public bool EnableKeys { get; set; } = true;

    public bool EnablePan { get; set; } = true;

    public bool EnableZoom { get; set; } = true;

    public string Animation { get; set; } = string.Empty;

    public string Shadow { get; set; } = string.Empty;

    public bool AiGenerated { get; set; }

    public Quaternion ModelRotation { get; set; } = Quaternion.Identity;

    public Vector3 ModelRotationEuler { get; set; }

    public Vector3 ModelPosition { get; set; }

    public Quaternion CameraRotation { get; set; } = Quaternion.Identity;

    public Vector3 CameraPosition { get; set; }

    public double CameraFov { get; set; } = 45;

    public double CameraZoom { get; set; } = 1;

    public IThreeDObjectModelData CloneAndUpdate(Action<IThreeDObjectModelData> setVal)
    {
        var copy = new ThreeDObjectModelData();
        copy.CopyFrom(this);
        setVal(copy);
        return copy;
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        return new XElement(name,
            new XAttribute(SerializationConstants.EnableOrbit, EnableOrbit),
            new XAttribute(SerializationConstants.EnableKeys, EnableKeys),
            new XAttribute(SerializationConstants.EnablePan, EnablePan),
            new XAttribute(SerializationConstants.EnableZoom, EnableZoom),
            new XAttribute(SerializationConstants.Animation, Animation ?? string.Empty),
            new XAttribute(SerializationConstants.Shadow, Shadow ?? string.Empty),
            new XAttribute(SerializationConstants.AiGenerated, AiGenerated),
            new XAttribute(SerializationConstants.ModelRotation, Format(ModelRotation)),
            new XAttribute(SerializationConstants.ModelRotationEuler, Format(ModelRotationEuler)),
            new XAttribute(SerializationConstants.ModelPosition, Format(ModelPosition)),
            new XAttribute(SerializationConstants.CameraRotation, Format(CameraRotation)),
            new XAttribute(SerializationConstants.CameraPosition, Format(CameraPosition)),
            new XAttribute(SerializationConstants.CameraFov, CameraFov.ToString("R", CultureInfo.InvariantCulture)),
            new XAttribute(SerializationConstants.CameraZoom, CameraZoom.ToString("R", CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Takes the transforms the editor page reports (arrays of numbers under the same names as
    /// written to the page); keys that are missing leave their values as they were.
    /// </summary>
    public void UpdateTransformsFromScriptObject(IDictionary<string, object?>? data)
    {
        if (data is null)
        {
            return;
        }

        ModelRotation = ToQuaternion(ScriptFloats(data, SerializationConstants.ModelRotation), ModelRotation);
        ModelRotationEuler = ToVector3(ScriptFloats(data, SerializationConstants.ModelRotationEuler), ModelRotationEuler);
        ModelPosition = ToVector3(ScriptFloats(data, SerializationConstants.ModelPosition), ModelPosition);
        CameraRotation = ToQuaternion(ScriptFloats(data, SerializationConstants.CameraRotation), CameraRotation);
        CameraPosition = ToVector3(ScriptFloats(data, SerializationConstants.CameraPosition), CameraPosition);

        if (data.TryGetValue(SerializationConstants.CameraFov, out var fov) && fov is IConvertible)
        {
            CameraFov = Convert.ToDouble(fov, CultureInfo.InvariantCulture);
        }

        if (data.TryGetValue(SerializationConstants.CameraZoom, out var zoom) && zoom is IConvertible)
        {
            CameraZoom = Convert.ToDouble(zoom, CultureInfo.InvariantCulture);
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.EnableOrbit, EnableOrbit);
        info.AddValue(SerializationConstants.EnableKeys, EnableKeys);
        info.AddValue(SerializationConstants.EnablePan, EnablePan);
        info.AddValue(SerializationConstants.EnableZoom, EnableZoom);
        info.AddValue(SerializationConstants.AiGenerated, AiGenerated);
        info.AddValue(SerializationConstants.Animation, Animation);
        info.AddValue(SerializationConstants.Shadow, Shadow);
        info.AddValue(SerializationConstants.ModelRotation, Format(ModelRotation));
        info.AddValue(SerializationConstants.ModelRotationEuler, Format(ModelRotationEuler));
        info.AddValue(SerializationConstants.ModelPosition, Format(ModelPosition));
        info.AddValue(SerializationConstants.CameraRotation, Format(CameraRotation));
        info.AddValue(SerializationConstants.CameraPosition, Format(CameraPosition));
        info.AddValue(SerializationConstants.CameraFov, CameraFov);
        info.AddValue(SerializationConstants.CameraZoom, CameraZoom);
    }

    public override bool Equals(object? obj)
    {
        return obj is ThreeDObjectModelData other &&
               EnableOrbit == other.EnableOrbit &&
               EnableKeys == other.EnableKeys &&
               EnablePan == other.EnablePan &&
               EnableZoom == other.EnableZoom &&
               AiGenerated == other.AiGenerated &&
               string.Equals(Animation, other.Animation, StringComparison.Ordinal) &&
               string.Equals(Shadow, other.Shadow, StringComparison.Ordinal) &&
               ModelRotation.Equals(other.ModelRotation) &&
               ModelRotationEuler.Equals(other.ModelRotationEuler) &&
               ModelPosition.Equals(other.ModelPosition) &&
               CameraRotation.Equals(other.CameraRotation) &&
               CameraPosition.Equals(other.CameraPosition) &&
               CameraFov.Equals(other.CameraFov) &&
               CameraZoom.Equals(other.CameraZoom);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            var hash = ModelRotation.GetHashCode();
            hash = (hash * 397) ^ ModelPosition.GetHashCode();
            hash = (hash * 397) ^ CameraRotation.GetHashCode();
            hash = (hash * 397) ^ CameraPosition.GetHashCode();
            return hash;
        }
    }

    private void CopyFrom(IThreeDObjectModelData other)
    {
        EnableOrbit = other.EnableOrbit;
        EnableKeys = other.EnableKeys;
        EnablePan = other.EnablePan;
        EnableZoom = other.EnableZoom;
        Animation = other.Animation;
        Shadow = other.Shadow;
        AiGenerated = other.AiGenerated;
        ModelRotation = other.ModelRotation;
        ModelRotationEuler = other.ModelRotationEuler;
        ModelPosition = other.ModelPosition;
        CameraRotation = other.CameraRotation;
        CameraPosition = other.CameraPosition;
        CameraFov = other.CameraFov;
        CameraZoom = other.CameraZoom;
    }

    private static bool ReadBool(XElement xelement, string name, bool defaultValue) =>
        (bool?)xelement.Attribute(name) ?? defaultValue;

    private static double ReadDouble(XElement xelement, string name, double defaultValue) =>
        (double?)xelement.Attribute(name) ?? defaultValue;

    private static string Format(Quaternion value) => Format(value.X, value.Y, value.Z, value.W);

    private static string Format(Vector3 value) => Format(value.X, value.Y, value.Z);

    private static string Format(params float[] values) =>
        string.Join(",", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

    private static float[]? ParseFloats(string? text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        return text!.Split(',').Select(part => float.Parse(part, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
    }

    private static float[]? ScriptFloats(IDictionary<string, object?> data, string name)
    {
        if (!data.TryGetValue(name, out var value) || value is not IEnumerable list || value is string)
        {
            return null;
        }

        return list.Cast<object>().Select(item => Convert.ToSingle(item, CultureInfo.InvariantCulture)).ToArray();
    }

    private static Quaternion ToQuaternion(float[]? values, Quaternion defaultValue) =>
        values is { Length: 4 } ? new Quaternion(values[0], values[1], values[2], values[3]) : defaultValue;

    private static Vector3 ToVector3(float[]? values, Vector3 defaultValue) =>
        values is { Length: 3 } ? new Vector3(values[0], values[1], values[2]) : defaultValue;
}
