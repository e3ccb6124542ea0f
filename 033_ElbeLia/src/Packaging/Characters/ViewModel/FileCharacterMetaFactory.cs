using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// Metadata of a character read from a delivery folder: its id, name and type, a thumbnail per
/// crop and, for a photographic one, its poses. Nothing of it comes from a server.
/// </summary>
internal sealed class FileCharacterMetaFactory : ICharacterMetaFactory
{
    public ICharacterMeta Create(ICharacter character)
    {
        if (character is IPhotographicCharacter photographicCharacter)
        {
            return new FilePhotographicCharacterMeta(photographicCharacter);
        }

        return new FileCharacterMeta(character);
    }

    private class FileCharacterMeta : ICharacterMeta
    {
        public FileCharacterMeta(ICharacter character)
        {
            Id = character.Id;
            Name = character.Name;
            CharacterType = character.CharacterType;
            Thumbnails = new Dictionary<CropType, IApiAsset>
            {
                [CropType.Headshot] = new DummyHttpAsset(),
                [CropType.Torso] = new DummyHttpAsset(),
                [CropType.Full] = new DummyHttpAsset()
            };
        }

        public string Id { get; }

        public string Name { get; }

        public CharacterType CharacterType { get; }

        public IDictionary<CropType, IApiAsset> Thumbnails { get; }

        public IPackage Package { get; } = new DummyPackage();

        public DateTimeOffset PublishedAt => DateTimeOffset.MinValue;

        public IEnumerable<IFilterValueReference> FilterValues => Enumerable.Empty<IFilterValueReference>();

        public bool AutoInstall => false;

        public bool IsAvailableInTrial => true;

        public Uri Url => null;

        public IContentLibraryPackageMeta PackageReference => this;

        public bool Equals(ICharacterMeta other) => Equals((IPackageMeta)other);

        public bool Equals(IContentLibraryPackageMeta other) => Equals((IPackageMeta)other);

        public bool Equals(IPackageMeta other) => other != null && string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as IPackageMeta);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
    }

    private sealed class FilePhotographicCharacterMeta : FileCharacterMeta, IPhotographicCharacterMeta
    {
        public FilePhotographicCharacterMeta(IPhotographicCharacter character)
            : base(character)
        {
            Poses = character.Poses.Select(pose => new DummyPhotographicCharacterPoseMeta(pose.Id)).ToList();
        }

        public IEnumerable<IPhotographicCharacterPoseMeta> Poses { get; }
    }
}
