/*
 * Wraps a model file-name parser in a MarshalByRefObject and forwards each parse call to it
 * unchanged, returning the inner results as they are.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class IllustratedCharacterFileNameParser : MarshalByRefObject, IIllustratedCharacterFileNameParser
    {
        private readonly IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser;

        public IllustratedCharacterFileNameParser(IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser)
        {
            this.illustratedCharacterFileNameParser = illustratedCharacterFileNameParser;
        }

        /// <summary>
        /// No checks are made here. A null or unrecognised file name reaches the inner parser as
        /// is.
        /// </summary>
        public IllustratedCharacterPartType ParseType(string fileName) => illustratedCharacterFileNameParser.ParseType(fileName);
        public Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective> ParseBody(string fileName) => illustratedCharacterFileNameParser.ParseBody(fileName);
        public Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance> ParseHead(string fileName) => illustratedCharacterFileNameParser.ParseHead(fileName);
    }
}
