using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

partial class CustomAnimation
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private readonly System.ComponentModel.Container components;

    private System.Windows.Forms.Label labelSpeed;
    private System.Windows.Forms.Label labelDirection;
    private System.Windows.Forms.Label labelStart;
    private System.Windows.Forms.ComboBox comboBoxEffectSpeed;
    private System.Windows.Forms.ComboBox comboBoxEffectDirection;
    private System.Windows.Forms.ComboBox comboBoxEffectStart;
    private System.Windows.Forms.ListBox listBoxEffects;
    private ZaldarenButton buttonRemoveEffect;
    private ZaldarenButton buttonAddEffect;
    private readonly SlideView slideview;
    private RibbonRenderer ribbonrenderer;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomAnimation));
        this.labelSpeed = new System.Windows.Forms.Label();
        this.labelDirection = new System.Windows.Forms.Label();
        this.labelStart = new System.Windows.Forms.Label();
        this.comboBoxEffectSpeed = new System.Windows.Forms.ComboBox();
        this.comboBoxEffectDirection = new System.Windows.Forms.ComboBox();
        this.comboBoxEffectStart = new System.Windows.Forms.ComboBox();
        this.listBoxEffects = new System.Windows.Forms.ListBox();
        this.buttonRemoveEffect = new ZaldarenButton();
        this.buttonAddEffect = new ZaldarenButton();
        this.SuspendLayout();
        //
        // labelSpeed
        //
        this.labelSpeed.BackColor = System.Drawing.Color.Transparent;
        this.labelSpeed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        resources.ApplyResources(this.labelSpeed, "labelSpeed");
        this.labelSpeed.Name = "labelSpeed";
        //
        // labelDirection
        //
        this.labelDirection.BackColor = System.Drawing.Color.Transparent;
        this.labelDirection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        resources.ApplyResources(this.labelDirection, "labelDirection");
        this.labelDirection.Name = "labelDirection";
        //
        // labelStart
        //
        this.labelStart.BackColor = System.Drawing.Color.Transparent;
        this.labelStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        resources.ApplyResources(this.labelStart, "labelStart");
        this.labelStart.Name = "labelStart";
        //
        // comboBoxEffectSpeed
        //
        resources.ApplyResources(this.comboBoxEffectSpeed, "comboBoxEffectSpeed");
        this.comboBoxEffectSpeed.Name = "comboBoxEffectSpeed";
        //
        // comboBoxEffectDirection
        //
        resources.ApplyResources(this.comboBoxEffectDirection, "comboBoxEffectDirection");
        this.comboBoxEffectDirection.Name = "comboBoxEffectDirection";
        //
        // comboBoxEffectStart
        //
        resources.ApplyResources(this.comboBoxEffectStart, "comboBoxEffectStart");
        this.comboBoxEffectStart.Name = "comboBoxEffectStart";
        //
        // listBoxEffects
        //
        resources.ApplyResources(this.listBoxEffects, "listBoxEffects");
        this.listBoxEffects.Name = "listBoxEffects";
        //
        // buttonRemoveEffect
        //
        this.buttonRemoveEffect.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.buttonRemoveEffect, "buttonRemoveEffect");
        this.buttonRemoveEffect.ImageSpacer = 4;
        this.buttonRemoveEffect.Name = "buttonRemoveEffect";
        this.buttonRemoveEffect.UseVisualStyleBackColor = false;
        //
        // buttonAddEffect
        //
        this.buttonAddEffect.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.buttonAddEffect, "buttonAddEffect");
        this.buttonAddEffect.ImageSpacer = 4;
        this.buttonAddEffect.Name = "buttonAddEffect";
        this.buttonAddEffect.UseVisualStyleBackColor = false;
        //
        // CustomAnimation
        //
        this.BackColor = System.Drawing.SystemColors.Control;
        this.Controls.Add(this.labelSpeed);
        this.Controls.Add(this.labelDirection);
        this.Controls.Add(this.labelStart);
        this.Controls.Add(this.comboBoxEffectSpeed);
        this.Controls.Add(this.comboBoxEffectDirection);
        this.Controls.Add(this.comboBoxEffectStart);
        this.Controls.Add(this.listBoxEffects);
        this.Controls.Add(this.buttonRemoveEffect);
        this.Controls.Add(this.buttonAddEffect);
        this.Name = "CustomAnimation";
        resources.ApplyResources(this, "$this");
        this.ResumeLayout(false);
    }

    #endregion
}
