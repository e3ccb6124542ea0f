/*
 * Font-name combo box for the 360-degree media editor's text. The combo box is built lazily on
 * first access to FontNameComboBox or Widget, which also loads its recently used list and arranges
 * for it to be saved when the main form closes. Each update points the nested adapter at the
 * current editor and copies the selection's font name into the box. Fonts are applied only through
 * the adapter's ReplaceFonts, which decodes theme markers before calling FormatTextFontAsync;
 * executing the command applies nothing.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
public class RibbonThreeSixtyDegreeMediaFontNameCommand:RibbonThreeSixtyDegreeMediaFontCommand,IRibbonWidgetCommand{
    /// <summary>
    /// Adapter handed to the combo box; its Editor is reassigned on every update.
    /// </summary>
    private readonly ThreeSixtyDegreeMediaFontNameEditor _fontNameEditor;
    /// <summary>
    /// Null until first requested; dispose sets it back to null.
    /// </summary>
    private RibbonFontComboBox? _fontNameComboBox;
    public RibbonThreeSixtyDegreeMediaFontNameCommand(){
        QuickAccessKey="FF";
        _fontNameEditor = new ThreeSixtyDegreeMediaFontNameEditor();
    }

    public override string ToolTipTitle=>Zaldaren.Design.Properties.Resources.RibbonFontNameCommandToolTipTitle;

    /// <summary>
    /// Execution is a completed no-op; font changes go through the adapter.
    /// </summary>
    protected override Task OnExecuteAsync(params object[] values){
        return Task.FromResult(0);
    }
    protected override void OnUpdate(){
        base.OnUpdate();
        // With no combo box yet, the adapter drops its editor so it holds no stale reference.
        if(_fontNameComboBox==null){
            _fontNameEditor.Editor = null;
            return;
        }
        // BeginUpdate is paired with EndUpdate in finally, so the box leaves update mode on every
        // early return or exception.
        _fontNameComboBox.BeginUpdate();
        try{
            _fontNameEditor.Editor=Editor;
            // Disabled (base disabled, wrong mode or panel focused): the box is blanked.
            if(!Enabled){
                _fontNameComboBox.SelectedItem=null;
                _fontNameComboBox.FontName=string.Empty;
                return;
            }
            // With no span style or family the adapter yields an empty string, which is looked up
            // like any name.
            var fontName=_fontNameEditor.GetFontName();   
            if(fontName==null) return;
            var item=_fontNameComboBox.GetItem(fontName);
            // A theme-marked name missing from the list is stripped to its plain family, added via
            // UpdateItems, then looked up again.
            if(item==null&&ThemeFontNames.IsThemeFontName(fontName)){
                fontName=ThemeFontNames.CreateFontNameWithoutTheme(fontName);
                _fontNameComboBox.UpdateItems(fontName);
                item=_fontNameComboBox.GetItem(fontName);
            }
            // The item may still be null; the text is set anyway so the name shows.
            _fontNameComboBox.SelectedItem=item;
            _fontNameComboBox.FontName=fontName;
        }finally{
            _fontNameComboBox.EndUpdate();
        }
    }

    /// <summary>
    /// Creation, loading of the recently used list and the FormClosing subscription all happen
    /// once, because later reads find the field set.
    /// </summary>
    public RibbonFontComboBox FontNameComboBox{
        get{
            if(_fontNameComboBox==null){
                _fontNameComboBox=CreateRibbonFontComboBox();
                _fontNameComboBox.LoadMru();
                MainForm.FormClosing += MainForm_FormClosing;
            }
            return _fontNameComboBox;
        }
    }
    /// <summary>
    /// Unsubscribes itself first so it runs once; saving is skipped if the box was already
    /// disposed.
    /// </summary>
    private void MainForm_FormClosing(object? sender,FormClosingEventArgs e){
        MainForm.FormClosing -= MainForm_FormClosing;
        _fontNameComboBox?.SaveMru();
    }
    private RibbonFontComboBox CreateRibbonFontComboBox(){
        var result=new RibbonFontComboBox(_fontNameEditor, true){
            Command=this
        };
        return result;
    }

    public WidgetBase Widget=>FontNameComboBox;
    /// <summary>
    /// After disposal the field is null, so a later read would build a fresh box.
    /// </summary>
    protected override void Dispose(bool disposing){
        base.Dispose(disposing);
        _fontNameComboBox?.Dispose();
        _fontNameComboBox = null;
    }

    private sealed class ThreeSixtyDegreeMediaFontNameEditor:IFontNameEditor{
        internal ThreeSixtyDegreeMediaEditor? Editor{get;set;}
        /// <summary>
        /// Ignores nothing but the selection: returns its family, decorated with the theme marker
        /// when it has one.
        /// </summary>
        public string GetFontName() => GetSpanFontFamilyOrDefault(Editor);


        /// <summary>
        /// The suggested name is ignored; the result matches the parameterless overload.
        /// </summary>
        public string GetFontName(string suggestedFontName) => GetSpanFontFamilyOrDefault(Editor);


        /// <summary>
        /// Left empty; names take effect only through ReplaceFonts.
        /// </summary>
        public void SetFontName(string newFontName){}

        /// <summary>
        /// async void cannot be awaited by the caller; ConfigureAwait(false) lets the rest run off
        /// the UI thread, though nothing follows the await.
        /// </summary>
        public async void ReplaceFonts(string newFontName){
            await SetFontNameAsync(Editor, newFontName).ConfigureAwait(false);
        }

        public bool CheckIfNeedInlineEdit(string newFontName){
            return false;
        }

        public bool OnReturnKeyDown(){
            return true;
        }

        /// <summary>
        /// Empty string when the editor, span style or family is missing.
        /// </summary>
        private static string GetSpanFontFamilyOrDefault(ThreeSixtyDegreeMediaEditor? editor){
            var spanStyle = editor?.Selection.SpanStyle;
            var  fontFamily= spanStyle?.FontFamily;
            if(spanStyle!=null&&fontFamily!=null){
                return CreateThemeFontName(fontFamily,spanStyle.FontThemeType);
            }
            return string.Empty;
        }

        /// <summary>
        /// No editor means nothing is applied; otherwise the theme marker is split off and passed
        /// as the type.
        /// </summary>
        private static async Task SetFontNameAsync(ThreeSixtyDegreeMediaEditor? editor, string newFontName){
            if(editor==null) return;
            var cleanName=CleanThemeFontName(newFontName, out var type);
            await editor.FormatTextFontAsync(cleanName, type).ConfigureAwait(false);
        }

        /// <summary>
        /// Heading is tested before Body; a name matching neither gives None.
        /// </summary>
        private static string CleanThemeFontName(string fontName,out FontThemeType fontThemeType){
            fontThemeType = FontThemeType.None;
            if(ThemeFontNames.IsHeadingFontName(fontName)){
                fontThemeType = FontThemeType.Heading;
            }else if(ThemeFontNames.IsBodyFontName(fontName)){
                fontThemeType = FontThemeType.Body;
            }
            return ThemeFontNames.CleanThemeFontName(fontName);
        }
        /// <summary>
        /// Reverse of CleanThemeFontName; an undefined enum value throws.
        /// </summary>
        private static string CreateThemeFontName(string fontName, FontThemeType fontThemeType){
            return fontThemeType switch{
                FontThemeType.Heading => ThemeFontNames.CreateHeadingFontName(fontName),
                FontThemeType.Body => ThemeFontNames.CreateBodyFontName(fontName),
                FontThemeType.None => fontName,
                _ => throw new ArgumentOutOfRangeException(nameof(fontThemeType),fontThemeType,null)
            };
        }
    }
}
