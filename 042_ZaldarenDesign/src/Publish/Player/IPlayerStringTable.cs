/*
 * Contract for a player string table tied to a language code. It exposes a name and display name,
 * Modified and IsMaster flags and the list of strings. Callers can look strings up by id or
 * KnownPlayerString, change a string's value or description, append known strings, fill missing
 * descriptors from a frame definition, and save the table to a file or preview it as XML or JSON.
 */
using System.Collections.Generic;

using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player
{
    public interface IPlayerStringTable
    {
        string Name { get; }
        string DisplayName { get; }
        string LanguageCode { get; set; }
        bool Modified { get; set; }
        bool IsMaster { get; set; }
        IList<IPlayerString> Strings { get; }

        IPlayerString GetKnownPlayerString( KnownPlayerString knownString );

        string GetKnownString( KnownPlayerString knownString );

        bool SaveToFile( string fileName );

        string AsPreviewXML();

        string AsPreviewJson();

        void FillMissingDescriptors( IPlayerFrameDefinition descriptorSource );

        IPlayerString UpdateStringDescription( PlayerString playerStringToUpdate, string newDescription );

        void AppendKnownStrings();

        string GetString( string id );

        IPlayerString UpdateStringValue( PlayerString playerString, string newValue );

    }
}
