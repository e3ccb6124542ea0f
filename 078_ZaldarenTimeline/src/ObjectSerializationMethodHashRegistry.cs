/*
 * Holds a private table that maps names of serialization methods on timeline model types
 * (CreateXElement, GetObjectData, ReadXElement and SetObjectData) to fixed string values. The
 * table is filled only by one private method whose Obsolete attribute has its error flag set, so
 * no source that calls it will compile. A new instance therefore starts with an empty dictionary,
 * and nothing in this class adds to it outside that method.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Timeline;

internal sealed class ObjectSerializationMethodHashRegistry
{
    /// <summary>
    /// Each key is a namespace-qualified type name, then a method name, then an underscore suffix
    /// ending in a digit. Keys use the default ordinal, case-sensitive string comparison.
    /// </summary>
    readonly Dictionary<string, string> methodHashes = new();

    /// <summary>
    /// Passing true as the second argument turns every call site into a compile error rather than a
    /// warning. Combined with private access, the body below cannot run from compiled code in this
    /// assembly.
    /// </summary>
    [Obsolete("This method is never executed. It is just used to preserve usage for methods via the linker, so this type must never be used.", true)]
#pragma warning disable IDE0051, RCS1213 // Unused members
    void NeverCallThisMethod()
    {
        // Dictionary.Add throws ArgumentException on a repeated key, so every new entry needs a
        // distinct key. Entries are sorted alphabetically by key, ignoring case, and each type
        // lists its methods in the same alphabetical order.
        methodHashes.Add("Zaldaren.Timeline.Model.Collections.TimeLayerContextCollection.CreateXElement_cArgs2", "1feb721e746c71f0f7af78dd92a47ea0");
        methodHashes.Add("Zaldaren.Timeline.Model.Collections.TimeLayerContextCollection.GetObjectData_cArgs2", "ca2b56345e1f7c568701ecf1b9151fb6");
        methodHashes.Add("Zaldaren.Timeline.Model.Collections.TimeLayerContextCollection.ReadXElement_cArgs2", "661e921a9bfb9ad329fe1610ed6079a4");
        methodHashes.Add("Zaldaren.Timeline.Model.Collections.TimeLayerContextCollection.SetObjectData_cArgs3", "2d6e3c11d26cea5faee02691a918e874");
        // TimeLayerContextCollection and TimelineCuePoints use the _cArgs2 suffix on
        // CreateXElement, while FixedTime and the other single model types use _cArgs1.
        methodHashes.Add("Zaldaren.Timeline.Model.FixedTime.CreateXElement_cArgs1", "caa79ec40d51e72ef059c1e38c306a43");
        methodHashes.Add("Zaldaren.Timeline.Model.FixedTime.GetObjectData_cArgs2", "03f49e5dabcddc3487ea1fc3dde24793");
        methodHashes.Add("Zaldaren.Timeline.Model.FixedTime.ReadXElement_cArgs2", "30f03b2242957d3d54769be1c415748b");
        methodHashes.Add("Zaldaren.Timeline.Model.FixedTime.SetObjectData_cArgs3", "9988f853836205d7e1509bae8b382544");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeCollectionItem.CreateXElement_cArgs1", "3aa75d1f177db968eb0ee7ad8dc23fc9");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeCollectionItem.GetObjectData_cArgs2", "c7037b87461a745d9ac5cfd92a68f41a");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeCollectionItem.ReadXElement_cArgs2", "896a10e2fff8c06f17bbd5f4d0c7fea6");
        // TimeCollectionItem is the only type with two SetObjectData entries. The _cArgs2 and
        // _cArgs3 suffixes alone keep these keys distinct, so Add succeeds for both.
        methodHashes.Add("Zaldaren.Timeline.Model.TimeCollectionItem.SetObjectData_cArgs2", "3ccf07432fba82e8a10ae412b956e6a3");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeCollectionItem.SetObjectData_cArgs3", "ef8f08cec9f3394d2460ac3f15b4cb91");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeLayerContext.CreateXElement_cArgs1", "d8c8c8003bc7af649b9862e411b9652e");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeLayerContext.GetObjectData_cArgs2", "cf41f335374e4018be0040e17fbeb340");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeLayerContext.ReadXElement_cArgs2", "bde71f4a2c111d5a1e7dd732cc064682");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeLayerContext.SetObjectData_cArgs3", "bae116f33e354948c23e4de2bedb5c33");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoint.CreateXElement_cArgs1", "067397b6ffe856e6f69c0582bc761e88");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoint.GetObjectData_cArgs2", "3b6355ca96b331379ea3935b1847b75f");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoint.ReadXElement_cArgs2", "df14b3b91498bc8de137140403ee3dcd");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoint.SetObjectData_cArgs3", "4396efe09fb15cac3e9fb9bd2cc596a0");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoints.CreateXElement_cArgs2", "7377e98e89c04f2d45eb97bf9f16ecfc");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoints.GetObjectData_cArgs2", "991b90fdc25b7acf96e4cba1f9752817");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoints.ReadXElement_cArgs2", "3f9468488411ca466bd1888da83e068b");
        methodHashes.Add("Zaldaren.Timeline.Model.TimelineCuePoints.SetObjectData_cArgs3", "4e6d9e826a19a3c39e8176947ebbce0e");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerCollectionItem.CreateXElement_cArgs1", "47414bade03b1c709d0eac08e6eb884b");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerCollectionItem.GetObjectData_cArgs2", "a85294ecaa1d8cc2cea0e1a5fc19e8b3");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerCollectionItem.ReadXElement_cArgs2", "8fa93df7571f30ea5a0ed42dce840a60");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerCollectionItem.SetObjectData_cArgs3", "86a4b887298168ca31b7e22ce84ef2e4");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerTimingProperties.CreateXElement_cArgs1", "57c80966bf14b1a6600ca8887610e640");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerTimingProperties.GetObjectData_cArgs2", "1b8f03279ffbb78bb9fff22800d9ac9b");
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerTimingProperties.ReadXElement_cArgs2", "8d773998364b608adfd847a192adcaee");
        // This is the last entry. A key added after it, or anywhere in the list, must keep the
        // case-insensitive alphabetical order.
        methodHashes.Add("Zaldaren.Timeline.Model.TimeManagerTimingProperties.SetObjectData_cArgs3", "1e8b244cf63a4afec09574e16fd50655");
    }
#pragma warning restore IDE0051, RCS1213
}
