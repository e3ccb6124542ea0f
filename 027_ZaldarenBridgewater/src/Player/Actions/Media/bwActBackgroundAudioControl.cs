using System;

namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    /// <summary>
    /// Player Action for global audio start/stop
    /// </summary>
    public sealed class bwActBackgroundAudioControl : bwAction
    {
        /// <summary>
        /// Element name under which this action is written in the serialized action list.
        /// </summary>
        public const string XML_NODE_NAME = "background_audio_control";

        public bwActBackgroundAudioControl()
            : base()
        {
        }

        /// <summary>
        /// Creates the action with the given command and id.
        /// </summary>
        public bwActBackgroundAudioControl(eBackgroundAudioCommand command, string id)
            : base()
        {
            Command = command;
            Id = id;
        }

        /// <summary>
        /// Settable so that the parameterless constructor path can restore the stored command.
        /// </summary>
        public eBackgroundAudioCommand Command
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Equal only when both Id and Command match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var objOther = obj as bwActBackgroundAudioControl;
            if (objOther == null)
                return false;

            var bEqual = ((Id == objOther.Id) && Command == objOther.Command);

            return bEqual;
        }

        /// <summary>
        /// Throws if Id is null, as it is after the parameterless constructor.
        /// </summary>
        public override int GetHashCode()
        {
            return (Id.GetHashCode() ^ Command.GetHashCode());
        }

    }
}
