using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Controls;

partial class FramePicker
{
    private IContainer components;
    private Button buttonBackTen;
    private Button buttonBack;
    private Button buttonForwardTen;
    private Button buttonForward;
    private TrackBar slider;
    private Label sliderValue;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        buttonBackTen = new Button();
        buttonBack = new Button();
        buttonForwardTen = new Button();
        buttonForward = new Button();
        slider = new TrackBar();
        sliderValue = new Label();
        ((ISupportInitialize)slider).BeginInit();
        SuspendLayout();
        //
        // buttonBackTen
        //
        buttonBackTen.Location = new Point(10, 26);
        buttonBackTen.Name = "buttonBackTen";
        buttonBackTen.Size = new Size(36, 34);
        buttonBackTen.TabIndex = 0;
        buttonBackTen.Text = "<<";
        buttonBackTen.UseVisualStyleBackColor = true;
        buttonBackTen.Click += new EventHandler(buttonBackTen_Click);
        //
        // buttonBack
        //
        buttonBack.Location = new Point(52, 26);
        buttonBack.Name = "buttonBack";
        buttonBack.Size = new Size(36, 34);
        buttonBack.TabIndex = 1;
        buttonBack.Text = "<";
        buttonBack.UseVisualStyleBackColor = true;
        buttonBack.Click += new EventHandler(buttonBack_Click);
        //
        // buttonForwardTen
        //
        buttonForwardTen.Location = new Point(572, 26);
        buttonForwardTen.Name = "buttonForwardTen";
        buttonForwardTen.Size = new Size(36, 34);
        buttonForwardTen.TabIndex = 2;
        buttonForwardTen.Text = ">>";
        buttonForwardTen.UseVisualStyleBackColor = true;
        buttonForwardTen.Click += new EventHandler(buttonForwardTen_Click);
        //
        // buttonForward
        //
        buttonForward.Location = new Point(530, 26);
        buttonForward.Name = "buttonForward";
        buttonForward.Size = new Size(36, 34);
        buttonForward.TabIndex = 3;
        buttonForward.Text = ">";
        buttonForward.UseVisualStyleBackColor = true;
        buttonForward.Click += new EventHandler(buttonForward_Click);
        //
        // slider
        //
        slider.Location = new Point(103, 26);
        slider.Name = "slider";
        slider.Size = new Size(407, 45);
        slider.TabIndex = 4;
        slider.TickStyle = TickStyle.None;
        slider.ValueChanged += new EventHandler(slider_ValueChanged);
        //
        // sliderValue
        //
        sliderValue.AutoSize = true;
        sliderValue.Location = new Point(15, 8);
        sliderValue.Name = "sliderValue";
        sliderValue.Size = new Size(0, 13);
        sliderValue.TabIndex = 5;
        //
        // FramePicker
        //
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.None;
        ClientSize = new Size(618, 72);
        Controls.Add(sliderValue);
        Controls.Add(slider);
        Controls.Add(buttonForward);
        Controls.Add(buttonForwardTen);
        Controls.Add(buttonBack);
        Controls.Add(buttonBackTen);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FramePicker";
        ShowIcon = false;
        ShowInTaskbar = false;
        Text = "FramePicker";
        ((ISupportInitialize)slider).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
