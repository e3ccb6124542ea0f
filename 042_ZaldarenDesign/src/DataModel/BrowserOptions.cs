/*
 * Wraps a BrowserOptionsModel and exposes its browser window type, control set, window size and
 * custom size through the public Zaldaren.Enums types by casting between the two enum families.
 * Every property reads and writes the wrapped Model directly, so the object holds no state of its
 * own beyond that model. XML serialization writes the custom size as a "WxH" string attribute. The
 * legacy SerializationInfo path fills the model after the base class has read its own data.
 */
using System.Drawing;
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    [XmlRoot("browseroptions")]
    public sealed class BrowserOptions : ModelItem<BrowserOptionsModel>, IBrowserOptions, ICloneable
    {
        [XmlAttribute(SerializationConstants.Action)]
        public Zaldaren.Enums.BrowserWindowType Action
        {
            // The model value is cast to the data-model enum and then to the public enum. This is
            // a numeric conversion, so both enum types must keep the same underlying values.
            get { return (Zaldaren.Enums.BrowserWindowType)(BrowserWindowType)Model.Action; }
            set { Model.Action = (BrowserWindowType)value; }
        }

        /// <summary>
        /// The interface exposes the same value under a different name, and it is read-only here.
        /// </summary>
        Zaldaren.Enums.BrowserWindowType IBrowserOptions.BrowserWindowType => Action;

        [XmlAttribute(SerializationConstants.BrowserControls)]
        public Zaldaren.Enums.BrowserControls BrowserControls
        {
            get { return (Zaldaren.Enums.BrowserControls)(BrowserControls)Model.BrowserControls; }
            // This assigns to the model wrapper's Value, while Action replaces the model member
            // outright.
            set { Model.BrowserControls.Value = (BrowserControls)value; }
        }

        [XmlAttribute(SerializationConstants.WindowSize)]
        public Zaldaren.Enums.BrowserWindowSize WindowSize
        {
            get { return (Zaldaren.Enums.BrowserWindowSize)(BrowserWindowSize)Model.WindowSize; }
            set { Model.WindowSize.Value = (BrowserWindowSize)value; }
        }

        Zaldaren.Enums.BrowserWindowSize IBrowserOptions.BrowserWindowSize => WindowSize;

        /// <summary>
        /// The Size is kept out of XML and written only through XMLCustomWindowSize.
        /// </summary>
        [XmlIgnore]
        public Size CustomWindowSize
        {
            get { return Model.CustomWindowSize; }
            set { Model.CustomWindowSize = value; }
        }

        [XmlAttribute(SerializationConstants.CustomWindowSize)]
        public string XMLCustomWindowSize
        {
            // A 1024 by 768 size is written as "1024x768".
            get { return string.Format("{0}x{1}", CustomWindowSize.Width, CustomWindowSize.Height); }
            set
            {
                // Each half is parsed on its own, and an unparseable half keeps the current
                // dimension. For example, "abcx600" on a current 1024x768 gives 1024x600.
                var splitted = value.Split('x');
                if (!int.TryParse(splitted[0], out var x))
                {
                    x = Model.CustomWindowSize.Width;
                }

                if (!int.TryParse(splitted[1], out var y))
                {
                    y = Model.CustomWindowSize.Height;
                }

                Model.CustomWindowSize = new Size(x, y);
            }
        }

        public BrowserOptions()
        {
        }

        public BrowserOptions(BrowserOptionsModel model) : base(model)
        {
        }

        public object Clone()
        {
            // The cloning is delegated to ObjectCloner, and the result must be cast by the caller.
            return ObjectCloner.Clone(this);
        }

        public object DeepClone(IBrowserOptions browserOptions)
        {
            // This clones the argument rather than this instance.
            return ObjectCloner.Clone(browserOptions);
        }

        public BrowserOptions(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is read first, and then the four values below overwrite the model.
            base.LegacySetObjectData(info, context);
            Model.Action = (BrowserWindowType)info.GetValue(SerializationConstants.Action, typeof(BrowserWindowType));
            Model.BrowserControls = (BrowserControls)info.GetValue(SerializationConstants.BrowserControls, typeof(BrowserControls));
            Model.WindowSize = (BrowserWindowSize)info.GetValue(SerializationConstants.WindowSize, typeof(BrowserWindowSize));
            Model.CustomWindowSize = (Size)info.GetValue(SerializationConstants.CustomWindowSize, typeof(Size));

            // A stored Custom control set is replaced by BrowserControlsCmi5 while loading.
            if (Model.BrowserControls == Zaldaren.DataModel.Enums.BrowserControls.Custom)
            {
                Model.BrowserControls = Zaldaren.DataModel.Enums.BrowserControls.BrowserControlsCmi5;
            }
        }

        /// <summary>
        /// These keys serve both as XML attribute names and as legacy SerializationInfo keys, so
        /// renaming one changes both formats.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Action = "action";
            public const string BrowserControls = "browserControls";
            public const string WindowSize = "windowSize";
            public const string CustomWindowSize = "customwindowsize";
        }
    }




}
