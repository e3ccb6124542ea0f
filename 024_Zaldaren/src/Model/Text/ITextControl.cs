/*
 * Describes an editable text control built on ITextReader: it exposes the WinForms Control,
 * drawing, hit testing, key handling, undo transactions, spell checking, find and replace, and
 * measuring content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Undo;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Model.Text;

public interface ITextControl : ITextReader, IDisposable, IUndoRedo, IUndoManagerActivity
{
    Control Control { get; }
    TextPainterMode PainterMode { get; set; }
    bool SpellCheckEnabled { get; set; }

    bool IsIme { get; }
    bool IsInitialized { get; }

    event ContentsResizedEventHandler ContentsResized;
    event EventHandler SelectionChanged;
    event EventHandler FormattingChanged;
    event EventHandler PainterModeChanged;

    Matrix LayoutTransform { get; set; }

    IEnumerable<IParagraphBlock> ParagraphBlocks { get; }
    bool CanGetFontMetrics { get; }

    void ClearUndo();

    /// <summary>
    /// Draws into a native device context passed as an IntPtr; with neither optional argument
    /// given, shadows are off and no GraphicsPath is used.
    /// </summary>
    void Draw(IntPtr hDc, bool renderShadows = false, GraphicsPath graphicsPath = null);

    int GetCharIndexFromPosition(Point pt);

    Rectangle BoundsToClient(Rectangle bounds);

    event KeyEventHandler KeyDown;

    void ProcessKeyDown(KeyEventArgs e);
    void ProcessKeyPress(KeyPressEventArgs e);

    int Freeze();

    int Unfreeze();

    string FamilyNameFromPlaceholder(string fontFamily);
    string ToFormattedText(int width, TextConvertType textConvertType);
    JObject ToFormattedJObject();

    /// <summary>
    /// BeginTransaction and EndTransaction come as a pair, as do PauseUndoRedoHistory and
    /// RestartUndoRedoHistory; ClearUndo stands on its own.
    /// </summary>
    void BeginTransaction();

    void EndTransaction();

    void PauseUndoRedoHistory();

    void RestartUndoRedoHistory();

    void SpellCheck();

    /// <summary>
    /// The search covers only startIndex to endIndex, and wholeWords and matchCase set how a hit
    /// must match; the ITextRange returned can be selected or edited.
    /// </summary>
    ITextRange FindText(string text, int startIndex, int endIndex, bool wholeWords, bool matchCase);

    void ReplaceSelection(string findText, string replaceWith);

    /// <summary>
    /// GetNaturalWidth takes an optional height, zero by default, while GetNaturalHeight must be
    /// given a width.
    /// </summary>
    int GetNaturalWidth(int height = 0);

    int GetNaturalHeight(int width);

    Rectangle GetCaretRect();
}
