using System;
using System.Collections.Generic;
using System.Numerics;
using System.Threading.Tasks;

namespace Zaldaren.Design.ThreeDMedia;

/// <summary>
/// The bridge between a 3D object's editor page and its browser: it tells the page to prepare
/// the editor, to load a model and to take the model's and camera's transforms, reads the
/// transforms back, and is the object (registered on the page under JsObjectName) through which
/// the page reports a loaded model.
/// </summary>
public sealed class ThreeDObjectEditorApi
{
    public const string JsObjectName = "threeDObjectEditorApi";

    private readonly ThreeDObjectBrowser browser;

    public ThreeDObjectEditorApi(ThreeDObjectBrowser browser)
    {
        this.browser = browser;
        browser.RegisterJsObject(JsObjectName, this);
    }

    /// <summary>Raised when the page has loaded the model (through NotifyModelLoaded).</summary>
    public event EventHandler? ModelLoaded;

    /// <summary>Called by the page once the model is shown.</summary>
    public void NotifyModelLoaded() => ModelLoaded?.Invoke(this, EventArgs.Empty);

    public Task InitializeModelAsync(bool clearScene) => browser.EvaluateFunctionAsync("initializeModel", clearScene);

    public Task LoadModelAsync(string modelUri, IThreeDObjectModelData modelData) =>
        browser.EvaluateFunctionAsync("loadModel", modelUri, ToScriptObject(modelData));

    /// <summary>Gives the page the model's options and its model and camera transforms.</summary>
    public Task SetTransformsAsync(IThreeDObjectModelData modelData) =>
        browser.EvaluateFunctionAsync("setTransforms", ToScriptObject(modelData));

    /// <summary>Tells the page what a drag does: "rotate", "pan" or "zoom".</summary>
    public Task SetInputModeAsync(string inputMode) => browser.EvaluateFunctionAsync("setInputMode", inputMode);

    /// <summary>Reads the transforms the user made on the page back into the model data.</summary>
    public async Task UpdateTransformsAsync(IThreeDObjectModelData modelData)
    {
        var transforms = await browser.EvaluateFunctionAsync<IDictionary<string, object?>>("getTransforms").ConfigureAwait(true);
        if (transforms != null)
        {
            modelData.UpdateTransformsFromScriptObject(transforms);
        }
    }

    private static IDictionary<string, object?> ToScriptObject(IThreeDObjectModelData modelData)
    {
        return new Dictionary<string, object?>
        {
            ["enableOrbit"] = modelData.EnableOrbit,
            ["enableKeys"] = modelData.EnableKeys,
            ["enablePan"] = modelData.EnablePan,
            ["enableZoom"] = modelData.EnableZoom,
            ["animation"] = modelData.Animation,
            ["shadow"] = modelData.Shadow,
            ["modelRotation"] = ToArray(modelData.ModelRotation),
            ["modelPosition"] = ToArray(modelData.ModelPosition),
            ["cameraRotation"] = ToArray(modelData.CameraRotation),
            ["cameraPosition"] = ToArray(modelData.CameraPosition),
            ["cameraFov"] = modelData.CameraFov,
            ["cameraZoom"] = modelData.CameraZoom
        };
    }

    private static double[] ToArray(Quaternion value) => new double[] { value.X, value.Y, value.Z, value.W };

    private static double[] ToArray(Vector3 value) => new double[] { value.X, value.Y, value.Z };
}
