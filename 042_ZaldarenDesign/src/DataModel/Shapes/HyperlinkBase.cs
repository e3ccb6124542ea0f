/*
 * Base for hyperlinks over a HyperLinkBaseModel. Enabled and TriggerGuid pass straight through to
 * the model, and Clear resets them to disabled and an empty Guid. Open tries to launch a link and
 * shows a warning box if that fails. CopyToClipboard wraps the text and trigger in a
 * HyperlinkClipboardData under the shared DataFormat and puts it on the clipboard. Save and
 * Restore round-trip the object through a history state, and LegacySetObjectData reads the older
 * keys.
 */
#nullable enable
namespace Zaldaren.Design.DataModel.Shapes
{
    using System;
    using System.Windows.Forms;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Triggers;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Windows.Forms;
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Design.Shapes;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for hyperlinks
    /// </summary>
    [System.Serializable]
    public abstract class HyperlinkBase<TModel> : ModelItem<TModel>, IHyperlink
        where TModel : HyperLinkBaseModel, new()
    {
        /// <inheritdoc/>
        public bool Enabled
        {
            get { return Model.IsEnabled; }
            set { Model.IsEnabled = value; }
        }

        /// <inheritdoc/>
        public virtual bool SupportsText => false;

        /// <inheritdoc/>
        public Guid TriggerGuid
        {
            get { return Model.TriggerGuid; }
            set { Model.TriggerGuid = value; }
        }

        /// <inheritdoc/>
        public void Open(String link)
        {
            // The warning shows only when OpenLink returns false; its fixed text does not include
            // the link.
            if (!CommonUtils.OpenLink(link))
            {
                Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning("The address of this site is not valid. Check the address and try again.", MessageBoxButtons.OK);
            }
        }

        /// <inheritdoc/>
        public IDataObject CopyToClipboard
        (
            String text,
            ITriggerBase trigger
        )
        {
            var data = new DataObject();

            // The false argument turns off automatic conversion, so the payload is offered only
            // under DataFormat.Name.
            data.SetData(DataFormat.Name, false, new HyperlinkClipboardData(text, trigger));

            ClipboardEx.SetDataObject(data, true);

            // The same DataObject that went to the clipboard is returned to the caller.
            return data;
        }

        /// <inheritdoc/>
        public void Clear()
        {
            // Clear touches only these two fields; any other model data is left as it was.
            Model.IsEnabled = false;

            Model.TriggerGuid = Guid.Empty;
        }

        private static class SerializationConstants
        {
            public const string Enabled
                = "enabled";

            public const string TriggerGuid
                = "triggerguid";
        }

        /// <summary>
        /// The field is static in a generic class, so each closed type has its own copy. Every copy
        /// is built from the open HyperlinkBase&lt;&gt; type, so all of them ask for the same
        /// format.
        /// </summary>
        public static readonly DataFormats.Format DataFormat
            = ClipboardEx.GetVersionSpecificDataFormat(typeof(HyperlinkBase<>), null);

        /// <inheritdoc/>
        protected HyperlinkBase(TModel model)
            : base(model)
        {
        }
        
        /// <inheritdoc/>
        protected HyperlinkBase
        (
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
        {
        }
        

        /// <inheritdoc/>
        public virtual IHistoryState Save()
        {
            // Save and Restore are virtual, so derived hyperlinks can extend both, keeping them as
            // a matched pair.
            return HistoryState.FromISerializable(this, true, false);
        }

        /// <inheritdoc/>
        public virtual void Restore(IHistoryState state)
        {
            // The history state rides along as the context's additional object, with the context
            // state set to Other.
            var context
                = new StreamingContext(StreamingContextStates.Other, state);

            SetObjectData(state.Info, context);
        }

        /// <inheritdoc/>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each field's default is its current model value, so a key missing from the data
            // leaves that field unchanged.
            Model.IsEnabled = 
                Serialization.GetBoolean(info, SerializationConstants.Enabled, Model.IsEnabled);

            Model.TriggerGuid = Serialization.TryGetGuid(info, SerializationConstants.TriggerGuid, Model.TriggerGuid);
        }
    }
}
