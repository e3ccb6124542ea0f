/*
 * Declares lookups keyed by bulk operation name: completion message and action, and the validation
 * message box header, learn-more link and icon. Upload consent and analytics inclusion are instead
 * decided per item type.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBulkOperationHelper
    {
        string GetCompletionMessage(string bulkOperationName = "");
        System.Action GetCompletionAction(string bulkOperationName);
        public string GetValidationsMessageBoxHeader(string bulkOperationName);
        InProductContentId GetValidationsMessageBoxLearnMoreLink(string bulkOperationName);
        public Image GetValidationsMessageBoxIcon(string bulkOperationName);
        public Task<bool> UserAgreesToUploadAsync(Type bulkOperationItemType, string source);
        bool IncludeSourceInAnalytics(Type bulkOperationItemType);
    }
}
