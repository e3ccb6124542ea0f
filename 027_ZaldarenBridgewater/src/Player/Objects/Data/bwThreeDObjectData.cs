/*
 * Settings for a 3D object on a slide: orbit, keys, pan and zoom flags, an animation name, and the
 * model and camera transforms, serialized to JSON under fixed camel-case names. The asset itself
 * is kept out of JSON, and only its index is written as assetId. The full constructor builds the
 * model and camera objects from raw rotations, positions and camera values, and AddSlideMapAsset
 * registers the asset with a slide map.
 */
using System;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects.Data;

public class bwThreeDObjectData : bwInfiniteLifetimeMarshalByRefObject
{
    [JsonProperty("assetId")]
    public int AssetId => Asset.Index;
    [JsonProperty("enableOrbit")]
    public bool EnableOrbit { get; set; }
    [JsonProperty("enableKeys")]
    public bool EnableKeys { get; set; }
    [JsonProperty("enablePan")]
    public bool EnablePan { get; set; }
    [JsonProperty("enableZoom")]
    public bool EnableZoom  { get; set; }
    [JsonProperty ("animation")]
    public string Animation { get; set; } = null!;
    [JsonProperty("aiGenerated")]
    public bool AiGenerated { get; set; }
    [JsonProperty("model")]
    public bwThreeDModel Model { get; set; } = null!;
    [JsonProperty("camera")]
    public bwThreeDCamera Camera { get; set; } = null!;
    
    [JsonIgnore]
    public bwAsset Asset { get; set; } = null!;
    
    public const string XML_NODE_NAME = "object3ddata";

    public bwThreeDObjectData()
    {
    }

    public bwThreeDObjectData(
        bwAsset modelAsset, 
        bool enableOrbit, bool enableKeys, bool enablePan, bool enableZoom,
        bool aiGenerated,
        Quaternion modelRot, Vector3 modelPos,
        Quaternion camRot, Vector3 camPos,
        double fov, double zoom)
    {
        Asset     = modelAsset;
        EnableOrbit     = enableOrbit;
        EnableKeys      = enableKeys;
        EnablePan       = enablePan;
        EnableZoom      = enableZoom;
        // Not a parameter, so every object built this way starts with "none".
        Animation       = "none";
        AiGenerated     = aiGenerated;
        Model           = new bwThreeDModel { Quaternion = modelRot, Position = modelPos };
        Camera          = new bwThreeDCamera { Quaternion = camRot, Position = camPos, CameraFov = fov, CameraZoom = zoom };
       
    }


    public void AddSlideMapAsset(SlideMap.bwSlideMapRef slideRef)
    {
        slideRef.AddSlideAsset(Asset);
    }
}
