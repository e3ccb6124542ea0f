namespace ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications
{
    /// <summary>
    /// Identifies triage test categories serialized in YAML.
    /// </summary>
    internal static class TriageTestKinds
    {
        /// <summary>
        /// Values are the YAML spellings; renaming one breaks existing test files that use it.
        /// </summary>
        public const string InitialTriageTest = "initialTriageTest";
        public const string SwitchAgentTest = "switchAgentTest";
        public const string FinalAgentTest = "finalAgentTest";
    }
}
