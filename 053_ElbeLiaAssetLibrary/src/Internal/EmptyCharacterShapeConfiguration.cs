/*
 * Supplies a fixed-value ICharacterShapeConfiguration whose identity members return constants:
 * Name and CharacterId give an empty string and CharacterType gives Unknown. Code that only reads
 * these members can hold it where a real configuration is expected.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Design.Characters;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// Stands in for a missing character configuration. It has an empty name and id and reports
    /// its character type as unknown.
    /// </summary>
    internal sealed class EmptyCharacterShapeConfiguration : ICharacterShapeConfiguration
    {
        #region Public Properties

        public string Name => string.Empty;

        public bool Publish3X
        {
            get => throw new NotImplementedException();
        }

        public CharacterType CharacterType => CharacterType.Unknown;

        public string CharacterId => string.Empty;

        #endregion

        #region Implementation of ICloneable

        public object Clone()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Implementation of IEquatable<ICharacterShapeConfiguration>

        /// <summary>
        /// Returns false for every argument, including this same instance and another empty
        /// configuration. Because of this, a placeholder never matches a real configuration and
        /// never matches another placeholder, so equality-based lookups and de-duplication will
        /// always treat it as distinct.
        /// </summary>
        public bool Equals(ICharacterShapeConfiguration other)
        {
            return false;
        }

        #endregion

        #region Implementation of ICharacterShapeConfiguration

        public Stream Render()
        {
            throw new NotImplementedException();
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        public void SetCharacterShape(ICharacterShape newCharacterShape)
        {
            throw new NotImplementedException();
        }

        #endregion
        #region Implementation of IXElementCreator

        public XElement CreateXElement(IXWriter writer, XName name = null)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
