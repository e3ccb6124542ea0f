/*
 * Holds a subscription user's avatar strings in five sizes as an immutable record, set only at
 * initialization and serialized with MessagePack.
 */
namespace Zaldaren.ThreeSixty.Model {
    using MessagePack;

    /// <summary>
    /// With true, MessagePack keys each property by its name, so renaming a property changes the
    /// serialized data.
    /// </summary>
    [MessagePackObject(true)]
    public sealed record SubscriptionUserAvatars {
        public string Large {
            get;
            init;
        }

        public string Medium {
            get;
            init;
        }

        public string Micro {
            get;
            init;
        }

        public string Mini {
            get;
            init;
        }

        public string Small {
            get;
            init;
        }
    }
}
