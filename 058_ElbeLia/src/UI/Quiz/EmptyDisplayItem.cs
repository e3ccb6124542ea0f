/*
 * Supplies a single placeholder row for a grid list, showing the no-questions resource text as a
 * hyperlink cell that spans the columns. The grid reads Values to render the row and calls
 * OnItemEvent when a link in it is clicked. Each of the three link IDs runs one named command and
 * then returns. Link and Visible ignore writes, so the row always reports no link type and stays
 * visible.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using ElbeLia.Properties;

namespace ElbeLia.UI.Quiz;

public sealed class EmptyDisplayItem : IGridListItem
{
    public GridListItemLinkType Link 
    { 
        get
        {
            return GridListItemLinkType.none;
        }
        set
        {}
    }
    
    public bool Visible 
    {
        get
        {
            return true;
        }
        set
        {}
    }

    public string ID
    {
        get
        {
            return "EmptyDisplayItem";
        }
    }

    public GridListItemValues Values
    {
        get
        {
            // A new value is built on every read; OverrideColumns makes it span the columns, and
            // it is shown as a hyperlink regardless of the column's own display type.
            var val = new GridListItemValue("questionText");
            val.Value = CaptureResources.Resources.NoQuestions;
            val.OverrideColumnDisplayType = GridListItemDisplayType.Hyperlink;
            val.OverrideColumns = true;
            // These are the IDs that OnItemEvent compares against.
            val.HyperlinkIDs = ["graded", "survey", "import"];
            return new GridListItemValues([val]);
        }
    }

    public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
    {
        if (eventType == GridListItemEvent.LinkClicked)
        {
            // A first argument that is not a string becomes null, matches no ID, and so runs
            // nothing. Event types other than LinkClicked are ignored as well.
            string hyperlinkID = values[0] as string;
            if (hyperlinkID == "graded")
            {
                var command = Command.GetCommand("RibbonInsertGradedQuestionsFromContentLibraryTemplate");
                command.Execute();
                return;
            }
            if (hyperlinkID == "survey")
            {
                var command = Command.GetCommand("RibbonInsertSurveyQuestionsFromContentLibraryTemplate");
                command.Execute();
                return;
            }
            if (hyperlinkID == "import")
            {
                var command = Command.GetCommand("RibbonImportSlideQB");
                command.Execute();
                return;
            }
        }
    }
}
