using System.ComponentModel;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// The toolkit's ribbon manager as the program's ribbon forms make it: with the form's
    /// components (020's MainFormBase, 086's audio editor), on the run's Windows Forms thread.
    /// </summary>
    [Collection("Ribbon forms")]
    public class RibbonManagerTests
    {
        [Fact]
        public void ManagerMadeWithTheFormsComponentsLetsGoOfTheFormWhenTheyAreDisposed()
        {
            Form owner = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                using var form = new Form();
                var components = new Container();
                var manager = new RibbonManager(components) { OwnerForm = form };

                // What the form's Dispose does with its components.
                components.Dispose();
                owner = manager.OwnerForm;
            }, null);

            Assert.Null(owner);
        }
    }
}
