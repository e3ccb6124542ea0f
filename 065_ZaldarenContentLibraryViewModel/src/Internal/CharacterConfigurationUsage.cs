/*
 * Records which character configuration was used, flattened to strings for storage and analytics.
 * Initialize, called by both the constructor and Update, copies the id and type, then the fields
 * for that character type. Illustrated characters give pose, expression and perspective as enum
 * text; photographic ones give the pose id, with empty expression and perspective. The name is
 * looked up only when the global character factory is set. Equality compares against character
 * metadata by id alone, or against a configuration by id and pose fields, and the analytics
 * dictionary leaves out empty fields.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using ModelCharacterType = Zaldaren.ThreeSixty.Model.CharacterType;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    public sealed class CharacterConfigurationUsage : Usage, ICharacterConfigurationUsage
    {
        public string CharacterId { get; set; }
        public string CharacterName { get; set; }
        public string CharacterType { get; set; }
        public string Expression { get; set; }
        public string Pose { get; set; }
        public string Perspective { get; set; }
        private CharacterConfigurationUsage() { }

        public CharacterConfigurationUsage(ICharacterConfiguration characterConfiguration)
        {
            this.Initialize(characterConfiguration);
        }

        /// <summary>
        /// Compares ids ordinally; throws if CharacterId is null.
        /// </summary>
        public bool Equals(ICharacterMeta other)
        {
            return this.CharacterId.Equals(other.Id, StringComparison.Ordinal);
        }

        /// <summary>
        /// Illustrated configurations must match id, expression, pose and perspective as enum text;
        /// photographic ones need only id and pose id to match; any other type throws.
        /// </summary>
        public bool Equals(ICharacterConfiguration characterConfiguration)
        {
            switch (characterConfiguration.CharacterType)
            {
                case ModelCharacterType.Illustrated:
                    var illustratedCharacter = (IIllustratedCharacterConfiguration)characterConfiguration;
                    return this.CharacterId.Equals(illustratedCharacter.CharacterId, StringComparison.Ordinal)
                        && this.Expression == illustratedCharacter.Expression.ToString()
                        && this.Pose == illustratedCharacter.Pose.ToString()
                        && this.Perspective == illustratedCharacter.Perspective.ToString();
                case ModelCharacterType.Photographic:
                    var photographicCharacterConfiguration = (IPhotographicCharacterConfiguration)characterConfiguration;
                    return this.CharacterId.Equals(photographicCharacterConfiguration.CharacterId, StringComparison.Ordinal)
                        && this.Pose.Equals(photographicCharacterConfiguration.PoseId, StringComparison.Ordinal);
                default:
                    // Reached for a character type other than illustrated or photographic.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Update(ICharacterConfiguration characterConfiguration)
        {
            this.Initialize(characterConfiguration);
        }

        /// <summary>
        /// A configuration is tested before metadata, so an object that implements both interfaces
        /// is compared as a configuration.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj == null) return false;
            if (obj is ICharacterConfiguration characterConfiguration)
            {
                return Equals(characterConfiguration);
            }
            return obj is ICharacterMeta characterMeta && Equals(characterMeta);
        }

        /// <summary>
        /// Uses only the id, which every Equals branch requires to match, so equal objects get
        /// equal hashes; a null id hashes to zero.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CharacterId?.GetHashCode(StringComparison.Ordinal) ?? 0;
        }

        /// <summary>
        /// CharacterName is assigned only when the factory exists, so an Update made without the
        /// factory keeps the previous name.
        /// </summary>
        private void Initialize(ICharacterConfiguration characterConfiguration)
        {
            this.CharacterId = characterConfiguration.CharacterId;
            this.CharacterType = characterConfiguration.CharacterType.ToString();
            switch (characterConfiguration.CharacterType)
            {
                case ModelCharacterType.Illustrated:
                    var illustratedCharacter = (IIllustratedCharacterConfiguration)characterConfiguration;
                    this.Pose = illustratedCharacter.Pose.ToString();
                    this.Expression = illustratedCharacter.Expression.ToString();
                    this.Perspective = illustratedCharacter.Perspective.ToString();
                    if (ThreeSixty.Facade.Factory.CharacterFactory != null)
                    {
                        this.CharacterName = ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.GetName(illustratedCharacter.CharacterId);
                    }
                    break;
                case ModelCharacterType.Photographic:
                    var photographicCharacter = (IPhotographicCharacterConfiguration)characterConfiguration;
                    // These empty strings make the analytics dictionary leave out Expression and
                    // Perspective.
                    this.Expression = string.Empty;
                    this.Pose = photographicCharacter.PoseId;
                    this.Perspective = string.Empty;
                    if (ThreeSixty.Facade.Factory.CharacterFactory != null)
                    {
                        this.CharacterName = ThreeSixty.Facade.Factory.CharacterFactory.PhotographicCharacterFactory.GetName(photographicCharacter.CharacterId);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A new dictionary is built on every read; for example, a photographic usage yields Id,
        /// Type, Pose and CharacterName, while an illustrated one also has Expression and
        /// Perspective.
        /// </summary>
        public override IDictionary<string, object> AnalyticsProperties
        {
            get
            {
                var analyticProperties = new Dictionary<string, object>
                {
                    ["Id"] = this.CharacterId,
                    ["Type"] = this.CharacterType,
                    ["Pose"] = this.Pose,
                    ["CharacterName"] = this.CharacterName
                };

                // For a photographic character only show Id, Type, Pose properties
                if (!string.IsNullOrEmpty(this.Expression))
                {
                    analyticProperties["Expression"] = this.Expression;
                }
                if (!string.IsNullOrEmpty(this.Perspective))
                {
                    analyticProperties["Perspective"] = this.Perspective;
                }

                return analyticProperties;
            }
        }
        public override string AnalyticsEvent => "character-usage";
    }

    /// <summary>
    /// A named list type that adds no members of its own.
    /// </summary>
    public sealed class CharacterConfigurationUsages : List<CharacterConfigurationUsage>
    {
        
    }
}
