/*
 * Key press trigger data: a Windows Forms Keys value starting at Keys.None and a case sensitivity
 * flag starting false.
 */
using System.Windows.Forms;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("keyPress")]
    public sealed class KeyPressModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<KeyPressModel>(deep);
        }

        /// <summary>
        /// Keys is a flags enum, so one value can join a key code with modifier bits.
        /// </summary>
        [Schema("keys")]
        public EnumValue<Keys> OnKeyPressData { get; set; } = Keys.None;

        [Schema("case")]
        public BooleanValue CaseSensitive { get; set; } = false;
    }
}
