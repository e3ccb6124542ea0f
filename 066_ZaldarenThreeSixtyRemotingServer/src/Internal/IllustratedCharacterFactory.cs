/*
 * Forwards every illustrated-character query to a model factory, so that factory can be reached
 * across remoting through a MarshalByRefObject. The only object it builds itself is the file-name
 * parser adapter. That adapter is created once in the constructor and returned on every read of
 * FileNameParser.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using IIllustratedCharacterFactory = Zaldaren.ThreeSixty.Model.IIllustratedCharacterFactory;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// Through the using alias, it implements the model interface itself, so callers see the same
    /// contract as the wrapped object.
    /// </summary>
    internal sealed class IllustratedCharacterFactory : MarshalByRefObject, IIllustratedCharacterFactory
    {
        private readonly IIllustratedCharacterFactory illustratedCharacterFactory;
        private readonly IllustratedCharacterFileNameParser illustratedCharacterFileNameParser;

        /// <summary>
        /// Read on every access, so validity follows the inner factory instead of being fixed at
        /// construction.
        /// </summary>
        public bool IsValid => illustratedCharacterFactory.IsValid;
        public IIllustratedCharacterFileNameParser FileNameParser => illustratedCharacterFileNameParser;

        public IllustratedCharacterFactory(IIllustratedCharacterFactory illustratedCharacterFactory)
        {
            this.illustratedCharacterFactory = illustratedCharacterFactory;
            // Reads the inner factory's FileNameParser eagerly, so a null inner factory fails here
            // with a NullReferenceException rather than on first use.
            illustratedCharacterFileNameParser = new IllustratedCharacterFileNameParser(illustratedCharacterFactory.FileNameParser);
        }

        public IEnumerable<IllustratedCharacterExpression> GetExpressions() => illustratedCharacterFactory.GetExpressions();
        public IEnumerable<IllustratedCharacterPose> GetPoses(IllustratedCharacterPerspective perspective) => illustratedCharacterFactory.GetPoses(perspective);
        public string GetName(string characterId) => illustratedCharacterFactory.GetName(characterId);
        public string GetName(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType) => illustratedCharacterFactory.GetName(illustratedCharacterConfiguration, cropType);
        public string GetName(IllustratedCharacterExpression expression) => illustratedCharacterFactory.GetName(expression);
        public string GetName(IllustratedCharacterPose pose, CropType cropType) => illustratedCharacterFactory.GetName(pose, cropType);
        public string GetName(IllustratedCharacterPerspective perspective) => illustratedCharacterFactory.GetName(perspective);
        public string GetName(CropType cropType) => illustratedCharacterFactory.GetName(cropType);
    }
}
