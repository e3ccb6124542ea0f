/*
 * Wraps a character's metadata and its packaged data container, letting subclasses read named
 * streams while the container is held open by a disposable read scope. OpenRead opens the
 * container with the password the subclass supplies, and disposing the returned handle closes it,
 * so stream reads belong inside that scope. Equality and hashing depend only on the metadata Id.
 */
using System;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal abstract class Character : ICharacter, IEquatable<ICharacter>
    {
        private const string MetadataFileName = "metadata.xml";
        protected readonly ICharacterMeta characterMeta;
        private readonly ICharacterData characterData;

        public abstract CharacterType CharacterType { get; }

        protected abstract string Password { get; }
        public string Id => characterMeta.Id;
        public string Name => characterMeta.Name;

        /// <summary>
        /// Holds the container open while the subclass check runs. Any exception, including a
        /// failure to open the container with the password, is reported as false instead of being
        /// thrown.
        /// </summary>
        public bool IsPackageValid
        {
            get
            {
                try
                {
                    using (OpenRead())
                    {
                        return IsPackageValidCore();
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        protected Character(ICharacterMeta characterMeta, ICharacterData characterData)
        {
            this.characterMeta = characterMeta;
            this.characterData = characterData;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as ICharacter);
        }

        public bool Equals(ICharacter other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two characters with the same Id compare equal even when they are different objects
            // or different subclasses. This matches GetHashCode, which hashes only the Id.
            return Equals(Id, other.Id);
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        public IDisposable OpenRead()
        {
            return new ReadOperation(this);
        }

        protected abstract bool IsPackageValidCore();

        protected Stream OpenStream(string name)
        {
            return characterData.Open(name);
        }

        protected Stream OpenMetadata()
        {
            return characterData.Open(MetadataFileName);
        }

        private void Open()
        {
            characterData.OpenContainer(Password);
        }

        private void Close()
        {
            characterData.Close();
        }

        /// <summary>
        /// The constructor opens the container, so the open happens inside OpenRead itself. Each
        /// handle that is disposed closes the container once.
        /// </summary>
        private struct ReadOperation : IDisposable
        {
            private readonly Character character;

            internal ReadOperation(Character character)
            {
                this.character = character;
                this.character.Open();
            }

            void IDisposable.Dispose()
            {
                character.Close();
            }
        }
    }
}
