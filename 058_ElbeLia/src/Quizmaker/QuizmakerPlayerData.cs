/*
 * Player settings for Quizmaker output. It reports the Quizmaker product code and narrows which
 * player controls can be switched on. It moves the outline tab into one of the two link groups. It
 * also limits spell checking to player strings tagged for Quizmaker or for all products.
 */
using Zaldaren;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Model.Player;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ElbeLia.Quizmaker
{
    [Serializable]
    [XmlRoot("player")]
    public sealed class QuizmakerPlayerData : PlayerData
    {
        public QuizmakerPlayerData(Zaldaren.Design.IProject project) : base(project)
        {
        }

        private QuizmakerPlayerData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public QuizmakerPlayerData()
        {

        }

        public QuizmakerPlayerData(QuizmakerPlayerData other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public override eProductCode OutputType => eProductCode.Quizmaker;

        public override bool GetControlState(string controlName, ISlideNavigationData data, bool defaultvalue)
        {
            // Only these seven navigation controls keep the base rule. The name features returns
            // the caller's default, and every other name is forced off, so a new control must be
            // listed here before it can be switched on.
            if (controlName == "next" ||
                controlName == "previous" ||
                controlName == "seekbar" ||
                controlName == "replay" ||
                controlName == "pauseplay" ||
                controlName == "volume" ||
                controlName == "outline")
            {
                return base.GetControlState(controlName, data, defaultvalue);
            }

            if (controlName == "features")
            {
                return defaultvalue;
            }

            return false;
        }

        protected override void PreparePlayerControlOptions(PlayerControlOptions value)
        {
            var tabOutline = value.GetTabPlayerControlListItemByName("outline");

            // An outline tab in any group other than linkright or linkleft is moved to linkleft
            // before the base prepares the options.
            if (tabOutline != null && !((tabOutline.Group == "linkright") || (tabOutline.Group == "linkleft")))
            {
                tabOutline.Group = "linkleft";
            }

            base.PreparePlayerControlOptions(value);
        }

        protected override void AddStringTableBlocksToSpellCheck(BlockCollection blocks)
        {
            foreach (var playerString in StringTable.Strings)
            {
                var products = playerString.Products;

                // The match is on the description text of the product enum, so a string tagged for
                // some other single product is skipped.
                if (products == KnownProducts.Quizmaker.GetDescriptionAttribute() || products == KnownProducts.All.GetDescriptionAttribute())
                {
                    blocks.Add(new Zaldaren.Design.GenericTextBlock(playerString, nameof(PlayerString.Value)));
                }
            }
        }
    }
}
