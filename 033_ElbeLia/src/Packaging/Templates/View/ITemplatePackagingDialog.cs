/*
 * Shows the dialog and returns a nullable bool result.
 */
namespace ElbeLia.Packaging.Templates.View;

internal interface ITemplatePackagingDialog
{
    bool? ShowDialog();
}
