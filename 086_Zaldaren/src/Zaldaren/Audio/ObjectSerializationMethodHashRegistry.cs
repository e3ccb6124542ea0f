/*
 * Holds a private map from type-qualified method keys to fixed hex strings; the constructor leaves
 * it empty, and only the private method below fills it, with three entries.
 */
namespace Zaldaren.Audio
{
    using System;
    using System.Collections.Generic;

    internal sealed class ObjectSerializationMethodHashRegistry 
    {
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each of these keys can be added only once
        /// per instance.
        /// </summary>
        private readonly Dictionary<String, String> methodHashes = new Dictionary<String, String>();


        public ObjectSerializationMethodHashRegistry()
        {
        }

        private void NeverCallThisMethod()
        {
            methodHashes.Add( "Zaldaren.Audio.Design.AudioProperties.CreateXElement_cArgs2", "b9dd8a2c2b7f174dd222e117ecbafb1d" );
            methodHashes.Add( "Zaldaren.Audio.Design.AudioProperties.GetObjectData_cArgs2", "26a0ff01d5679b2da60c8c7d2a3ebe74" );
            methodHashes.Add( "Zaldaren.Audio.Design.AudioProperties.ReadXElement_cArgs2", "19d954e486ce3f55a5cc91f2825c7e62" );
        }
    }
}
