/*
 * Holds five fixed GUID values, parsed once from string literals when the class initializes, and
 * gathers them in one array, SpecialGuids.
 */
namespace Zaldaren.Design.Triggers
{
    internal static class TriggerGuidConstants
    {
        public static readonly System.Guid NavigationTriggerGuid = new System.Guid("{C5330BCC-54B1-4bcd-BE3A-68E870F786AE}");
        public static readonly System.Guid nextbuttonTriggerGuid = new System.Guid("{0EC0DB78-2E1D-4919-BDE6-6824587F77C4}");
        public static readonly System.Guid PrevButtonTriggerGuid = new System.Guid("{AE475CC5-601C-414E-82C1-DF8DC7D39471}");
        public static readonly System.Guid submitbuttonTriggerGuid = new System.Guid("{DED656E9-96D2-4BB0-825C-2290FA8C4A2B}");
        public static readonly System.Guid fakeTriggerGuid = new System.Guid("{DD82E339-5D55-4B50-990A-77DEF52C9473}");
        /// <summary>
        /// Static field initializers run in textual order, so all five fields are already set when
        /// this array is built. Moving this line above them would fill it with empty GUIDs.
        /// </summary>
        public static readonly System.Guid[] SpecialGuids = new[] { NavigationTriggerGuid, nextbuttonTriggerGuid, PrevButtonTriggerGuid, submitbuttonTriggerGuid, fakeTriggerGuid };
    }
}
