namespace ElbeLia.AI.Chat.Dev.TriageTesting
{
    /// <summary>
    /// Available kinds of triage system test cases.
    /// </summary>
    internal enum TriageTestType
    {
        /// <summary>
        /// Values are parallel to the string constants in TriageTestKinds.
        /// </summary>
        InitialTriageTest,
        SwitchAgentTest,
        FinalAgentTest
    }
}
