/*
 * Extension methods that pick Resources wording for a TriggerWizardAreNot value in four forms:
 * singular or plural, each either as a combo entry or as lowercase description text. The four
 * getters follow the same pattern, one case each for IsAre and IsAreNot and an
 * ArgumentOutOfRangeException otherwise, and Description chooses among them from two flags.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class TriggerWizardAreNotInfo
    {
        public static string GetSingleComboText(this TriggerWizardAreNot triggerWizardAreNot)
        {
            switch (triggerWizardAreNot)
            {
                case TriggerWizardAreNot.IsAre:
                    return Resources.IsColon;
                case TriggerWizardAreNot.IsAreNot:
                    return Resources.IsNotColon;
            }

            throw new System.ArgumentOutOfRangeException("triggerWizardAreNot");
        }

        public static string GetSingleDescText(this TriggerWizardAreNot triggerWizardAreNot)
        {
            switch (triggerWizardAreNot)
            {
                case TriggerWizardAreNot.IsAre:
                    return Resources.IsLowerCase;
                case TriggerWizardAreNot.IsAreNot:
                    return Resources.IsNotLowerCase;
            }

            throw new System.ArgumentOutOfRangeException("triggerWizardAreNot");
        }

        public static string GetPluralComboText(this TriggerWizardAreNot triggerWizardAreNot)
        {
            switch (triggerWizardAreNot)
            {
                case TriggerWizardAreNot.IsAre:
                    return Resources.AreColon;
                case TriggerWizardAreNot.IsAreNot:
                    return Resources.AreNotColon;
            }

            throw new System.ArgumentOutOfRangeException("triggerWizardAreNot");
        }

        public static string GetPluralDescText(this TriggerWizardAreNot triggerWizardAreNot)
        {
            switch (triggerWizardAreNot)
            {
                case TriggerWizardAreNot.IsAre:
                    return Resources.AreLowerCase;
                case TriggerWizardAreNot.IsAreNot:
                    return Resources.AreNotLowerCase;
            }

            throw new System.ArgumentOutOfRangeException("triggerWizardAreNot");
        }

        /// <summary>
        /// getSingle picks singular over plural and getCombo picks combo over description text; for
        /// example Description(IsAreNot, false, true) goes to GetPluralComboText and returns
        /// Resources.AreNotColon, while Description(IsAre, true, false) returns
        /// Resources.IsLowerCase. Invalid values throw from whichever getter is chosen.
        /// </summary>
        public static string Description(this TriggerWizardAreNot value, bool getSingle, bool getCombo)
        {
            if (getSingle)
            {
                if (getCombo)
                {
                    return value.GetSingleComboText();
                }
                return value.GetSingleDescText();
            }

            if (getCombo)
            {
                return value.GetPluralComboText();
            }
            return value.GetPluralDescText();
        }
    }
}
