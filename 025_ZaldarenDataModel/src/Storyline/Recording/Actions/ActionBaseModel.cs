/*
 * Base for recorded actions; it gives each action an id, window handles, a time, a role, a name,
 * an action type, a frame range, a creation index and a background color.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Recording.Actions
{
    public abstract class ActionBaseModel : CollectionItemModel
    {
        [Schema("id")]
        public GuidValue Id { get; set; }

        [Schema("hwnd")]
        public Int32Value Handle { get; set; }

        [Schema("actionDT")]
        public DateTimeValue ActionTime { get; set; }

        [Schema("role")]
        public Int32Value Role { get; set; }

        [Schema("name")]
        public StringValue Name { get; set; }

        [Schema("type")]
        public EnumValue<ActionType> Type { get; set; }

        /// <summary>
        /// No initializers are set in this class, so StartFrame, EndFrame and the other properties
        /// keep their type's default until they are loaded or assigned.
        /// </summary>
        [Schema("start")]
        public Int32Value StartFrame { get; set; }

        [Schema("end")]
        public Int32Value EndFrame { get; set; }

        [Schema("foreHwnd")]
        public Int32Value ForegroundWindowHandle { get; set; }

        [Schema("createIdx")]
        public Int32Value CreatedIndex { get; set; }

        [Schema("backClr")]
        public ColorValue BackgroundColor { get; set; }
    }
}
