/*
 * Keeps a private table that maps dotted method-path strings, each ending in a `_cArgs2` suffix,
 * to fixed 32-character hexadecimal strings. The constructor adds nothing, so the table stays
 * empty until the private method fills it with seven fixed pairs.
 */
namespace ElbeLia.Triggers
{
    using System.Collections.Generic;

    internal sealed class ObjectSerializationMethodHashRegistry
    {
        /// <summary>
        /// Uses the default case-sensitive string key comparison, and `Add` throws
        /// `ArgumentException` on a key that is already present.
        /// </summary>
        private readonly Dictionary<string, string> methodHashes = new Dictionary<string, string>();

        public ObjectSerializationMethodHashRegistry()
        {
        }

        #region Never invoked method only used for static code analysis

        /// <summary>
        /// A second call would throw on its first `Add`, because that key is already in the table.
        /// </summary>
        private void NeverCallThisMethod()
        {
            methodHashes.Add("ElbeLia.Triggers.Internal.TriggerWizardView.PreWizardSnapshotHistoryData.GetObjectData_cArgs2", "50e3518c29f418b3ed7cd4bd1c1bd8d9");
            methodHashes.Add("ElbeLia.Triggers.Internal.ViewModel.TriggersUndoManager.SelectionHistoryData.GetObjectData_cArgs2", "99914b932bd37a50b983c5e7c90ae93b");
            methodHashes.Add("ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.SeekTimeUnitFactory.TargetDataProxy.CreateXElement_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
            // Values may repeat, so four keys here share one hash string and still load without
            // error.
            methodHashes.Add("ElbeLia.Triggers.Internal.ViewModel.VariableWrapper.CreateXElement_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
            methodHashes.Add("ElbeLia.Triggers.Internal.ViewModel.VariableWrapper.GetObjectData_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
            methodHashes.Add("ElbeLia.Triggers.Internal.ViewModel.VariableWrapper.ReadXElement_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
            methodHashes.Add("ElbeLia.Triggers.Internal.ViewModel.VariableWrapper.SetObjectData_cArgs2", "84059d36f661aad7788e64d0cfe59b2b");
        }
        #endregion
    }
}
