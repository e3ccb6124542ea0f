/*
 * Defines the settings and transforms of a 3D object's model: switches for viewer interaction,
 * animation and shadow names, model and camera placement, and ways to clone it, write it as XML
 * and update it from script data.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.ThreeDMedia;

public interface IThreeDObjectModelData
{
    bool EnableOrbit { get; set; }
    bool EnableKeys { get; set; }
    bool EnablePan { get; set; }
    bool EnableZoom { get; set; }
    string Animation { get; set; }
    string Shadow { get; set; }
    bool AiGenerated { get; set; }

    Quaternion ModelRotation { get; set; }
    Vector3 ModelRotationEuler { get; set; }
    Vector3 ModelPosition { get; set; }
    Quaternion CameraRotation { get; set; }
    Vector3 CameraPosition { get; set; }
    double CameraFov { get; set; }
    double CameraZoom { get; set; }

    IThreeDObjectModelData CloneAndUpdate(Action<IThreeDObjectModelData> setVal);
    XElement CreateXElement(IXWriter writer, XName name);
    /// <summary>
    /// The dictionary is string-keyed and nullable, so callers may pass null when there is no
    /// script data.
    /// </summary>
    void UpdateTransformsFromScriptObject(IDictionary<string, object?>? data);
}
