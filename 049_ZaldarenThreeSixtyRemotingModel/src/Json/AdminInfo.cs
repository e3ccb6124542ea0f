namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    /// <summary>This class represents the properties and methods needed for serialization.</summary>
    [MessagePack.MessagePackObject(true)]
    public sealed record AdminInfo
    {
        /// <summary>Gets the user identifier.</summary>
        public string UserId { get; init; }

        /// <summary>Gets the email address.</summary>
        public string Email { get; init; }

        /// <summary>Gets the first name.</summary>
        public string FirstName { get; init; }

        /// <summary>Gets the last name.</summary>
        public string LastName { get; init; }

        /// <summary>Gets a value indicating whether an avatar is available.</summary>
        public bool HasAvatar { get; init; }

        /// <summary>Gets the small avatar image data.</summary>
        public byte[] AvatarMini { get; init; }

        /// <summary>Gets a value indicating whether this instance is loaded.</summary>
        public bool IsLoaded { get; init; }
    }
}
