/*
 * Settings bag for the error list view: the chosen scope, the severity filters, the search
 * strings, the column widths and the window placement. Json.NET writes ColumnWidths under the name
 * ColWidths.
 */
using Zaldaren.Design.ErrorList.Issues;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    internal sealed class ErrorListViewModelState
    {
        public int ScopeIndex { get; set; }

        public bool ShowErrors { get; set; }

        public bool ShowWarnings { get; set; }

        public bool ShowMessages { get; set; }

        public List<string> SearchStrings { get; set; }
        
        [JsonProperty("ColWidths")]
        public Dictionary<int, double> ColumnWidths { get; set; }

        public Rectangle ViewBounds { get; set; }

        public WindowState ViewWindowState { get; set; }
    }
}
