/*
 * Font-size combo box for the 360-degree media editor's text. The box is created lazily on first
 * read of FontSizeComboBox or Widget, and each update copies the selection's size into it, showing
 * 0 when the command is disabled or no size is known. The nested adapter receives sizes from the
 * box and, only when they differ from the current one, sends them to the editor as a "fontSize"
 * format with an invariant-culture string.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
public class RibbonThreeSixtyDegreeMediaFontSizeCommand:RibbonThreeSixtyDegreeMediaFontCommand,IRibbonWidgetCommand{
    private readonly ThreeSixtyDegreeMediaFontSizeEditor _fontSizeEditor;
    private RibbonFontSizeComboBox? _fontSizeComboBox;

    public RibbonThreeSixtyDegreeMediaFontSizeCommand(){
        QuickAccessKey="FS";
        _fontSizeEditor = new ThreeSixtyDegreeMediaFontSizeEditor();
    }
    public override string ToolTipTitle=>Zaldaren.Design.Properties.Resources.RibbonFontSizeCommandToolTipTitle;

    protected override Task OnExecuteAsync(params object[] values){
        return Task.FromResult(0);
    }

    protected override void OnUpdate(){
        base.OnUpdate();
        var editor = Editor;
        // With no combo box yet, the adapter drops its editor so it holds no stale reference.
        if(_fontSizeComboBox==null){
            _fontSizeEditor.Editor=null;
            return;
        }
        _fontSizeEditor.Editor=editor;
        // EndUpdate in finally runs on the early return as well.
        _fontSizeComboBox.BeginUpdate();
        try{
            _fontSizeEditor.Editor=Editor;
            if(!Enabled){
                // 0 blanks the size while disabled.
                _fontSizeComboBox.FontSize=0;
                return;
            }
            // Returns 0 when the selection has no size; the invalid flag is discarded.
            _fontSizeComboBox.FontSize=ThreeSixtyDegreeMediaFontSizeEditor.GetFontSize(editor, out _);
        }finally{
            _fontSizeComboBox.EndUpdate();
        }
    }

    /// <summary>
    /// ??= builds the box on first read and reuses it after.
    /// </summary>
    public RibbonFontSizeComboBox FontSizeComboBox=>_fontSizeComboBox??=CreateFontSizeComboBox();
    private RibbonFontSizeComboBox CreateFontSizeComboBox(){
        var result=new RibbonFontSizeComboBox(_fontSizeEditor){
            Command=this
        };
        return result;   
    }

    public WidgetBase Widget=>FontSizeComboBox;

    protected override void Dispose(bool disposing){
        base.Dispose(disposing);
        _fontSizeComboBox?.Dispose();
        _fontSizeComboBox = null;
    }

    internal sealed class ThreeSixtyDegreeMediaFontSizeEditor:IFontSizeEditor{
        internal ThreeSixtyDegreeMediaEditor? Editor{get;set;}
        /// <summary>
        /// async void, so callers cannot await or observe the write.
        /// </summary>
        public async void UpdateFontSize(float fontSize){
            var editor=Editor;
            // Sends only a real change: selection at 12 and request 12 does nothing, request 14
            // sends "14"; with no editor the current size reads 0, so any nonzero request reaches
            // SetFontSizeAsync, which then returns.
            if(Math.Abs(fontSize-GetFontSize(editor,out _))>float.Epsilon){
                await SetFontSizeAsync(editor, fontSize).ConfigureAwait(false);
            }
        }

        public bool CheckIfNeedInlineEdit(float fontSize){
            return false;
        }

        /// <summary>
        /// Return key applies the size the same way as UpdateFontSize.
        /// </summary>
        public void OnReturnKeyDown(float fontSize){
            UpdateFontSize(fontSize);
        }

        internal static async Task SetFontSizeAsync(ThreeSixtyDegreeMediaEditor? editor,float fontSize){
            if(editor==null) return;
            // Invariant culture keeps the decimal point, so 10.5 is sent as "10.5" even where the
            // local format would write "10,5".
            await editor.FormatTextAsync("fontSize", fontSize.ToString(CultureInfo.InvariantCulture)).ConfigureAwait(false);
        }

        /// <summary>
        /// wasInvalid is true when the editor, span style or size is null, and the result is then
        /// 0.
        /// </summary>
        internal static float GetFontSize(ThreeSixtyDegreeMediaEditor? editor, out bool wasInvalid){
            var fontSize = editor?.Selection.SpanStyle?.FontSize;
            wasInvalid=fontSize==null;
            return fontSize??0;
        }
    }
}
