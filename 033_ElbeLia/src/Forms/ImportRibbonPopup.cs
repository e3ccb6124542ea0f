/*
 * Adds five import entries, each by a key and an empty second argument, to a ribbon context popup
 * when it is built.
 */
using System.Windows.Forms;

using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Controls;
namespace ElbeLia.Forms
{
    [System.ComponentModel.ToolboxItem(false)]
    public sealed class ImportRibbonPopup : RibbonMenuContextPopup
    {
        public ImportRibbonPopup()
        {
            InitializeComponent();
        }

        void InitializeComponent()
        {
            AddItem("ImportPowerPoint", "");
            AddItem("ImportQuizMaker", "");
            AddItem("ImportEngage", "");
            AddItem("FromStoryTemplate", "");
            AddItem("ImportQuestionsFromFile", ""); 
        }
    }
}
