/*
 * Handler signature for publish completion, carrying PublishArgs.
 */
namespace Zaldaren.Windows.Forms.Publishing
{
    public delegate void PublishCompletedDelegate(object sender, PublishArgs e);
}
