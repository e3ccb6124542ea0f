using System;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording.Settings;
using Zaldaren.Capture.Recording;
using ElbeLia.Recording.Settings;
using Zaldaren.DataModel;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.DataModel.Capture.Settings
{
    [Serializable]
    public sealed class Language : ModelItem<LanguageModel>, ILanguage, IXElementCreator
    {
        /// <summary>Gets the code or id of the language.</summary>
        public string Code => Model.Code;

        /// <summary>Gets the friendly text that is shown in-app, but is translated to the user appropriately.</summary>
        public string Description => Model.Description;

        public Language(string code, string description)
        {
            Model.Code = code;
            Model.Description = description;
        }

        public Language(LanguageModel model) : base(model)
        {
        }

        public override string ToString()
        {
            return Model.Description;
        }

        public override int GetHashCode()
        {
            // Hash and equality both use only the code, so two languages with the same code but
            // different descriptions count as one.
            return Model.Code.Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Compares the code value with obj's code when obj is a language, otherwise with obj itself.
            return obj is Language other ? Model.Code.Value.Equals(other.Model.Code.Value) : Model.Code.Value.Equals(obj);
        }

    }
}
