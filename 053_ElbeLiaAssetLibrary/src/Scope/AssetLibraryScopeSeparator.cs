/*
 * A name-only scope entry with an unknown scope type, never enabled and matching no item, so it
 * can sit among real scopes without filtering anything.
 */
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Scope
{
    internal sealed class AssetLibraryScopeSeparator : AssetLibraryScopeBase
    {
        private const string DefaultName = "-";
        public override string Name { get; } = DefaultName;

        public override AssetLibraryScopeType Type => AssetLibraryScopeType.Unknown;

        public override bool Enabled => false;


        public AssetLibraryScopeSeparator() : this(DefaultName)
        {
        }

        public AssetLibraryScopeSeparator(string name)
        {
            Name = name;
        }

        public override bool ContainsItem(AssetLibraryItem item)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Equality and the hash both rest on Name alone, so two separators with the same name
            // count as one.
            return obj is AssetLibraryScopeSeparator model && model.Name == Name;
        }
    }
}
