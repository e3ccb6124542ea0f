/*
 * Wraps a shortcut model and pairs its Shift, Ctrl and Alt flags, which are stored on the model,
 * with a list of keys held on this object. It combines the flags and keys into Windows Forms key
 * values, matches incoming key presses against them, and formats them as readable text. Legacy
 * deserialization copies the flags, marker ids, event time and index back onto the model.
 */
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Collections;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;

using CaptureModel = Zaldaren.DataModel.Storyline.Recording.ShortcutModel;
using Serialization = Zaldaren.Runtime.Serialization.Serialization;

namespace Zaldaren.Capture.DataModel.InputEvents {
    [Serializable]
    public sealed class Shortcut : ModelItem<CaptureModel>, IShortcut {
        /// <summary>
        /// Entry names for the serialized data. Changing any of them would stop older saved data
        /// from filling the matching model field.
        /// </summary>
        private static class SerializationConstants {
            public const string IsShiftDown = "shift";
            public const string IsCtrlDown = "ctrl";
            public const string IsAltDown = "alt";
            public const string StartMarkerId = "startMarkerID";
            public const string EndMarkerId = "endMarkerID";
            public const string EventTime = "eventTime";
            public const string Index = "index";
        }


        public Shortcut() {
            
        }


        public Shortcut(CaptureModel model) : base(model) {
        
        }

        public Shortcut(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context) {
            base.LegacySetObjectData(info, context);

            // Each read except the event time passes the field's current model value as its third
            // argument.
            Model.IsShiftDown = Serialization.GetBoolean(info, SerializationConstants.IsShiftDown, Model.IsShiftDown);
            Model.IsControlDown = Serialization.GetBoolean(info, SerializationConstants.IsCtrlDown, Model.IsControlDown);
            Model.IsAltDown = Serialization.GetBoolean(info, SerializationConstants.IsAltDown, Model.IsAltDown);
            Model.StartMarkerId = Serialization.GetInt32(info, SerializationConstants.StartMarkerId, Model.StartMarkerId);
            Model.EndMarkerId = Serialization.GetInt32(info, SerializationConstants.EndMarkerId, Model.EndMarkerId);
            Model.EventTime = (DateTime)Serialization.GetValue(info, SerializationConstants.EventTime, typeof(DateTime));
            Model.Index = Serialization.GetInt32(info, SerializationConstants.Index, Model.Index);
        }

        /// <summary>
        /// Lives on this object, not on the model, and is filled by callers. The initializer means
        /// it is never null, so it is empty until keys are added.
        /// </summary>
        public List<Keys> Keys { get; } = new List<Keys>();

        /// <summary>
        /// Returns true only when the list holds exactly one key equal to key and the three
        /// modifier flags match exactly. For example, with Keys [S] and only Ctrl set, Compare(S,
        /// Control) is true, but Compare(S, Control | Shift) is false because Shift differs.
        /// </summary>
        public bool Compare(Keys key, Keys modifiers) {

            bool keyFlag = Keys.Count == 1 && key == Keys[0];

            bool shift = false;
            bool alt = false;
            bool ctrl = false;

            // The Keys property hides the enum name inside this class, so the enum must be fully
            // qualified here. Otherwise Keys.Shift would bind to the list.
            shift = (modifiers & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift;
            alt = (modifiers & System.Windows.Forms.Keys.Alt) == System.Windows.Forms.Keys.Alt;
            ctrl = (modifiers & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control;


            return keyFlag && shift == Shift && alt == Alt && ctrl == Ctrl;
        }

        public bool Shift {
            get { return Model.IsShiftDown; }
        }

        public bool Ctrl {
            get { return Model.IsControlDown; }
        }

        public bool Alt {
            get { return Model.IsAltDown; }
        }

        /// <summary>
        /// Each setter only turns its flag on and never clears it.
        /// </summary>
        public void SetShift() {
            Model.IsShiftDown = true;
        }

        public void SetCtrl() {
            Model.IsControlDown = true;
        }

        public void SetAlt() {
            Model.IsAltDown = true;
        }

        /// <summary>
        /// Combines the modifiers with the first key only. For example, Ctrl and Alt with Keys
        /// [Delete] give Control | Alt | Delete. An empty list gives None.
        /// </summary>
        public Keys FirstShortcut {
            get {
                if (Keys != null && Keys.Count > 0) {
                    return GetModifiers() | Keys[0];
                }

                return System.Windows.Forms.Keys.None;
            }
        }

        /// <summary>
        /// Produces one value per key, each sharing the same modifiers. For example, Shift with
        /// Keys [A, B] gives [Shift | A, Shift | B]. An empty list gives an empty array.
        /// </summary>
        public Keys[] ParseShortcuts() {
            Keys modifiers = GetModifiers();
            List<Keys> results = new List<Keys>();

            foreach (Keys key in Keys) {
                Keys shortCut = modifiers;
                shortCut = shortCut | key;
                results.Add(shortCut);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Builds the modifier bits in the order Shift, Control, Alt. The order does not affect the
        /// result because the bits are ORed together.
        /// </summary>
        private Keys GetModifiers() {
            Keys modifiers = System.Windows.Forms.Keys.None;
            if (Shift) {
                modifiers |= System.Windows.Forms.Keys.Shift;
            }

            if (Ctrl) {
                modifiers |= System.Windows.Forms.Keys.Control;
            }

            if (Alt) {
                modifiers |= System.Windows.Forms.Keys.Alt;
            }

            return modifiers;
        }


        public int Index {
            get { return Model.Index; }
            set { Model.Index = value; }
        }

        public DateTime EventTime {
            get { return Model.EventTime; }
            set { Model.EventTime = value; }
        }

        public int StartMarkerID {
            get { return Model.StartMarkerId; }
            set { Model.StartMarkerId = value; }
        }

        public int EndMarkerID {
            get { return Model.EndMarkerId; }
            set { Model.EndMarkerId = value; }
        }

        /// <summary>
        /// Lists the modifiers first, in the order Shift, Control, Alt, then each key as converted
        /// by KeysConverter and passed through SpaceText. All parts are joined by " + ".
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();

            List<string> values = new List<string>();

            if (Shift) {
                values.Add("Shift");
            }

            if (Ctrl) {
                values.Add("Control");
            }

            if (Alt) {
                values.Add("Alt");
            }

            foreach (Keys keys in this.Keys) {
                KeysConverter c = new KeysConverter();
                string key = c.ConvertToString(keys);
                key = Zaldaren.Windows.Forms.Common.SpaceText(key);

                values.Add(key);
            }

            
            // Skips the separator before the first part so the result has no leading " + ". With
            // no flags and no keys, the result is an empty string.
            bool first = true;
            foreach (string value in values) {
                if (first) {
                    first = false;
                }
                else {
                    sb.Append(" + ");
                }
                sb.Append(value);
            }

            return sb.ToString();
        }

    }
}
