namespace Zaldaren.Design.UI.PlayerProperties
{
    public partial class PlayerPropertiesDialog
    {
        /// <summary>
        /// The notifications the player properties dialog sends through the application dispatcher.
        /// </summary>
        public static class Messages
        {
            /// <summary>Sent when the dialog closes; <see cref="Result"/> is false when it was cancelled.</summary>
            public sealed class DialogClosed
            {
                public DialogClosed(bool result) => Result = result;

                public bool Result { get; }
            }
        }
    }
}
