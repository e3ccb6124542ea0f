using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElbeLia.Core;

/// <summary>
/// A registry of method hashes used for object serialization to ensure compatibility.
/// This class and its method are intended to never be called.
/// </summary>
internal sealed class ObjectSerializationMethodHashRegistry
{
    /// <summary>
    /// Filled only by the method below, which is never meant to run, so at run time this dictionary
    /// stays empty.
    /// </summary>
    private readonly Dictionary<string, string> methodHashes = [];

    /// <summary>
    /// The Obsolete attribute makes any call site raise a compiler warning, so an accidental call
    /// is caught at build time.
    /// </summary>
    [Obsolete("This method is never meant to be called, but is present to create compiler metadata. See comment in method body, for more information.")]
    private void NeverCallThisMethod()
    {
        // SecurityTransparent code cannot call SecurityCritical code. This means that the below method calls wil fail with
        // an "Attempt by security transparent method 'BaseInputCommandData.GetObjectData' to access security critical type 'StorylineApplicationContext' failed." error if the
        // .NET Full framework upgrades the method from security transparent to critical. To prevent this, the registry is
        // used to guard against this change. Also, the base ISerializable implementation does not actually ensure proper
        // inheritance, since only the leaf class GetObjectData method is called for serialization. Only in the
        // "deserialization" constructor (which is SecurityTransparent) is the base ISerializable constructor called. Also,
        // Invoking the BaseInputCommandData.GetObjectData method within the below GetObjectData method would call the
        // BaseInputCommandData method twice, since the base ISerializable implementation already calls the
        // BaseInputCommandData.GetObjectData method.
        methodHashes.Add("ElbeLia.Commands.PrimarySceneCommand.GetObjectData_cArgs2", @"c8a9bf649ce0dfacdedc257421c6a7d4");
        // The keys follow a "Type.Method_cArgs2" pattern, and the value is an opaque hash string
        // that is kept exactly as written.
        methodHashes.Add("ElbeLia.FontUsage.FormatterContextThemeFontsOverrideHistoryData.GetObjectData_cArgs2", @"206d495f5df9219e5ca7a9e37868abe1");
        methodHashes.Add("ElbeLia.Forms.StatesPanel.CreateXElement_cArgs2", @"6b15cd759bf43182de3f0d8005b85641");
        methodHashes.Add("ElbeLia.Forms.StatesPanel.GetObjectData_cArgs2", @"b3406457669deb3efec4a91d7a6d013e");
        methodHashes.Add("ElbeLia.StorylineApplicationContext.AddAssetHistoryData.GetObjectData_cArgs2", @"99914b932bd37a50b983c5e7c90ae93b");
    }
}
