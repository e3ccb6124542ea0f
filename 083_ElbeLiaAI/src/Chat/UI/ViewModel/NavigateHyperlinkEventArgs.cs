/*
 * Event data for a hyperlink navigation request; the query string is set once in the constructor.
 */
using System;
using System.Security.Cryptography;
using Zaldaren.Design.UI;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using Zaldaren.Resources;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.UI.Converters;
using ElbeLia.AI.Utils;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Model.AI;
using ICSharpCode.AvalonEdit.Rendering;
using Serilog;

namespace ElbeLia.AI.Chat.UI.ViewModel
{
    internal sealed class NavigateHyperlinkEventArgs : EventArgs
    {
        /// <summary>
        /// Handlers receive the raw link query unchanged.
        /// </summary>
        public string Query { get; }

        public NavigateHyperlinkEventArgs(string query)
        {
            Query = query;
        }
    }
}
