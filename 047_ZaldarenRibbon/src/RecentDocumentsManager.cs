using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zaldaren.Ribbon;

/// <summary>
/// The list of recent documents the application menu shows. Its state is saved with the ribbon's
/// as one string: a line per document, its fields separated by tabs.
/// </summary>
public class RecentDocumentsManager
{
    private readonly List<DocumentInformation> documents = new List<DocumentInformation>();

    /// <summary>Raised whenever the list changes.</summary>
    public event EventHandler DocumentsListChanged;

    /// <summary>The documents, most recent first.</summary>
    public IEnumerable<DocumentInformation> Documents
    {
        get { return documents; }
    }

    /// <summary>Puts a document at the top of the list, removing an earlier entry of it.</summary>
    public void Add(DocumentInformation document)
    {
        documents.RemoveAll(d => d.FileName == document.FileName);
        documents.Insert(0, document);
        OnDocumentsListChanged();
    }

    public void Remove(DocumentInformation document)
    {
        if (documents.Remove(document))
            OnDocumentsListChanged();
    }

    public void Clear()
    {
        documents.Clear();
        OnDocumentsListChanged();
    }

    protected virtual void OnDocumentsListChanged()
    {
        DocumentsListChanged?.Invoke(this, EventArgs.Empty);
    }

    internal string GetState()
    {
        StringBuilder builder = new StringBuilder();
        foreach (DocumentInformation document in documents)
        {
            builder.Append(string.Join("\t", new[] { document.FileName, document.Title, document.Group, document.ToolTip }
                .Select(s => s.Replace("\t", " ").Replace("\n", " "))));
            builder.Append('\n');
        }
        return builder.ToString();
    }

    internal void SetState(string state)
    {
        documents.Clear();
        foreach (string line in state.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] fields = line.Split('\t');
            documents.Add(new DocumentInformation(fields[0], fields.Length > 1 ? fields[1] : fields[0])
            {
                Group = fields.Length > 2 ? fields[2] : string.Empty,
                ToolTip = fields.Length > 3 ? fields[3] : string.Empty,
            });
        }
        OnDocumentsListChanged();
    }
}
