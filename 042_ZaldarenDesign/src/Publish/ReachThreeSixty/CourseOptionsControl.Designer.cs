namespace Zaldaren.Design.Publish.ReachThreeSixty {
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using Zaldaren.Design.Properties;
    using Zaldaren.Wpf.View;
    using Zaldaren.Wpf;
    using Point = System.Drawing.Point;
    using Size = System.Drawing.Size;
    using Color = System.Windows.Media.Color;
    using ColorConverter = System.Windows.Media.ColorConverter;

    public sealed partial class CourseOptionsControl {
        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxCourseDuration;
        private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown textHours;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelHours;
        private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown textMinutes;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelMinutes;
        private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxCourseCompletionCertificate;
        private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxCourseDueDate;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxDueDateType;
        private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown textDays;
        private System.Windows.Forms.Integration.ElementHost datePickerHost;
        private System.Windows.Controls.DatePicker wpfDatePicker;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelNotifyAdmin;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxNotifyAdmin;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelCourseNotesForAdmin;
        private Zaldaren.Windows.Forms.Metro.MetroTextBox textBoxCourseNotesForAdmin;

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CourseOptionsControl));
            checkBoxCourseDuration = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            textHours = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            labelHours = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            textMinutes = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            labelMinutes = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            checkBoxCourseCompletionCertificate = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            checkBoxCourseDueDate = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            comboBoxDueDateType = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            textDays = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            datePickerHost = new System.Windows.Forms.Integration.ElementHost();
            wpfDatePicker = new System.Windows.Controls.DatePicker();
            labelNotifyAdmin = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            comboBoxNotifyAdmin = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            labelCourseNotesForAdmin = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            textBoxCourseNotesForAdmin = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
            SuspendLayout();
            // 
            // checkBoxCourseDuration
            // 
            resources.ApplyResources(checkBoxCourseDuration, "checkBoxCourseDuration");
            checkBoxCourseDuration.Name = "checkBoxCourseDuration";
            checkBoxCourseDuration.Location = new Point(0, 8);
            checkBoxCourseDuration.AutoSize = true;
            checkBoxCourseDuration.TabIndex = 0;
            checkBoxCourseDuration.WordWrap = false;
            // 
            // textHours
            // 
            textHours.Name = "textHours";
            textHours.Location = new Point(170, 5);
            textHours.Size = new Size(60, 30);
            textHours.TabIndex = 1;
            textHours.Value = 0;
            textHours.Text = "0";
            textHours.Increment = 1;
            textHours.Maximum = 99;
            textHours.Minimum = 0;
            textHours.DecimalPlaces = 0;
            textHours.ShouldConstrainTextLength = true;
            // 
            // labelHours
            // 
            resources.ApplyResources(labelHours, "labelHours");
            labelHours.Name = "labelHours";
            labelHours.Location = new Point(textHours.Right + 3, 10);
            labelHours.Size = new Size(30, 28);
            // 
            // textMinutes
            // 
            textMinutes.Name = "textMinutes";
            textMinutes.Location = new Point(labelHours.Right + 6, 5);
            textMinutes.Size = new Size(60, 30);
            textMinutes.TabIndex = 2;
            textMinutes.Value = 0;
            textMinutes.Text = "0";
            textMinutes.Increment = 1;
            textMinutes.Maximum = 99;
            textMinutes.Minimum = 0;
            textMinutes.DecimalPlaces = 0;
            textMinutes.ShouldConstrainTextLength = true;
            // 
            // labelMinutes.
            // 
            resources.ApplyResources(labelMinutes, "labelMinutes");
            labelMinutes.Name = "labelMinutes";
            labelMinutes.Location = new Point(textMinutes.Right + 3, 10);
            labelMinutes.Size = new Size(30, 28);
            // 
            // checkBoxCourseCompletionCertificate
            // 
            resources.ApplyResources(checkBoxCourseCompletionCertificate, "checkBoxCourseCompletionCertificate");
            checkBoxCourseCompletionCertificate.Name = "checkBoxCourseCompletionCertificate";
            checkBoxCourseCompletionCertificate.Location = new Point(0, 46);
            checkBoxCourseCompletionCertificate.AutoSize = true;
            checkBoxCourseCompletionCertificate.Size = new Size(300, 24);
            checkBoxCourseCompletionCertificate.TabIndex = 3;
            checkBoxCourseCompletionCertificate.WordWrap = false;
            // 
            // checkBoxCourseDueDate
            // 
            resources.ApplyResources(checkBoxCourseDueDate, "checkBoxCourseDueDate");
            checkBoxCourseDueDate.Name = "checkBoxCourseDueDate";
            checkBoxCourseDueDate.Location = new Point(0, 84);
            checkBoxCourseDueDate.AutoSize = true;
            checkBoxCourseDueDate.TabIndex = 4;
            checkBoxCourseDueDate.WordWrap = false;
            // 
            // comboBoxDueDateType
            // 
            resources.ApplyResources(comboBoxDueDateType, "comboBoxDueDateType");
            comboBoxDueDateType.Name = "comboBoxDueDateType";
            comboBoxDueDateType.Location = new Point(170, 81);
            comboBoxDueDateType.Size = new Size(94, 30);
            comboBoxDueDateType.TabIndex = 5;
            comboBoxDueDateType.FormattingEnabled = true;
            comboBoxDueDateType.ShowMnemonic = false;
            comboBoxDueDateType.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // textDays
            // 
            resources.ApplyResources(textDays, "textDays");
            textDays.Name = "textDays";
            textDays.Location = new Point(comboBoxDueDateType.Right + 8, 81);
            textDays.Size = new Size(60, 30);
            textDays.TabIndex = 6;
            textDays.Value = 1;
            textDays.Text = "1";
            textDays.Increment = 1;
            textDays.Maximum = 999;
            textDays.Minimum = 1;
            textDays.DecimalPlaces = 0;
            textDays.ShouldConstrainTextLength = true;
            // 
            // datePickerHost
            // 
            datePickerHost.Location = new Point(comboBoxDueDateType.Right + 8, 81);
            datePickerHost.Name = "datePickerHost";
            datePickerHost.Size = new Size(120, 30);
            datePickerHost.TabIndex = 7;
            datePickerHost.Child = wpfDatePicker;
            StorylineStyleResources rs = new StorylineStyleResources();
            Style datePickerTextBoxStyle = new System.Windows.Style(typeof(System.Windows.Controls.DatePicker)) {
                    Setters = {
                        new Setter(System.Windows.FrameworkElement.MarginProperty, new System.Windows.Thickness(0)),
                        new Setter(System.Windows.Controls.Control.PaddingProperty, new System.Windows.Thickness(2)),
                        new Setter(System.Windows.Controls.Control.VerticalContentAlignmentProperty, System.Windows.VerticalAlignment.Center),
                        new Setter(System.Windows.Controls.Control.BorderThicknessProperty, new System.Windows.Thickness(1)),
                        new Setter(System.Windows.Controls.Control.ForegroundProperty, rs.LabelForegroundBrush),
                        new Setter(System.Windows.Controls.Control.FontSizeProperty, StorylineFonts.NormalFontSize),
                        new Setter(System.Windows.Controls.Control.FontFamilyProperty, StorylineFonts.DefaultFontFamily),
                        new Setter(System.Windows.Controls.Control.BorderBrushProperty, new LinearGradientBrush {
                            StartPoint = new System.Windows.Point(0,0), EndPoint = new System.Windows.Point(0, 1),
                            GradientStops = new GradientStopCollection {
                                new GradientStop { Offset = 0, Color = (Color) ColorConverter.ConvertFromString("#DCE2E6") },
                                new GradientStop { Offset = 1, Color = (Color) ColorConverter.ConvertFromString("#C2CDD4") },
                            }
                        }),
                    },
                    Triggers = {
                        new Trigger {
                            Property = UIElement.IsKeyboardFocusWithinProperty, Value = true,
                            Setters = {
                                new Setter(System.Windows.Controls.Control.BorderBrushProperty, new LinearGradientBrush {
                                    StartPoint = new System.Windows.Point(0,0), EndPoint = new System.Windows.Point(0, 1),
                                    GradientStops = new GradientStopCollection {
                                        new GradientStop { Offset = 0, Color = (Color) ColorConverter.ConvertFromString("#1486D6") },
                                        new GradientStop { Offset = 1, Color = (Color) ColorConverter.ConvertFromString("#1486D6") },
                                    }
                                }),
                            }
                        },
                        new Trigger {
                            Property = UIElement.IsMouseOverProperty, Value = true,
                            Setters = {
                                new Setter(System.Windows.Controls.Control.BorderBrushProperty, new LinearGradientBrush {
                                    StartPoint = new System.Windows.Point(0,0), EndPoint = new System.Windows.Point(0, 1),
                                    GradientStops = new GradientStopCollection {
                                        new GradientStop { Offset = 0, Color = (Color) ColorConverter.ConvertFromString("#CFD6DC") },
                                        new GradientStop { Offset = 1, Color = (Color) ColorConverter.ConvertFromString("#B1BDC5") },
                                    }
                                }),
                            }
                        }
                    }
                };
            wpfDatePicker.Style = datePickerTextBoxStyle;
            // 
            // labelNotifyAdmin
            // 
            resources.ApplyResources(labelNotifyAdmin, "labelNotifyAdmin");
            labelNotifyAdmin.Name = "labelNotifyAdmin";
            labelNotifyAdmin.Location = new Point(0, 137);
            labelNotifyAdmin.AutoSize = true;
            labelNotifyAdmin.MaximumSize = new Size(110, 0);
            // 
            // comboBoxNotifyAdmin
            // 
            resources.ApplyResources(comboBoxNotifyAdmin, "comboBoxNotifyAdmin");
            comboBoxNotifyAdmin.Name = "comboBoxNotifyAdmin";
            comboBoxNotifyAdmin.Location = new Point(110, 134);
            comboBoxNotifyAdmin.Size = new Size(366, 30);
            comboBoxNotifyAdmin.TabIndex = 8;
            comboBoxNotifyAdmin.DropDownStyle = ComboBoxStyle.DropDown;
            comboBoxNotifyAdmin.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboBoxNotifyAdmin.AutoCompleteMode = AutoCompleteMode.Append;
            // 
            // labelCourseNotesForAdmin
            // 
            resources.ApplyResources(labelCourseNotesForAdmin, "labelCourseNotesForAdmin");
            labelCourseNotesForAdmin.Name = "labelCourseNotesForAdmin";
            labelCourseNotesForAdmin.Location = new Point(0, 175);
            labelCourseNotesForAdmin.AutoSize = true;
            labelCourseNotesForAdmin.MaximumSize = new Size(110, 0);
            // 
            // textBoxCourseNotesForAdmin
            // 
            textBoxCourseNotesForAdmin.Name = "textBoxCourseNotesForAdmin";
            textBoxCourseNotesForAdmin.Multiline = true;
            textBoxCourseNotesForAdmin.Location = new Point(110, 172);
            textBoxCourseNotesForAdmin.Size = new Size(366, 49);
            textBoxCourseNotesForAdmin.TabIndex = 9;
            textBoxCourseNotesForAdmin.AcceptsReturn = true;
            // 
            // CourseOptionsControl.
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(checkBoxCourseDuration);
            Controls.Add(textHours);
            Controls.Add(labelHours);
            Controls.Add(textMinutes);
            Controls.Add(labelMinutes);
            Controls.Add(checkBoxCourseCompletionCertificate);
            Controls.Add(checkBoxCourseDueDate);
            Controls.Add(comboBoxDueDateType);
            Controls.Add(textDays);
            Controls.Add(datePickerHost);
            Controls.Add(labelNotifyAdmin);
            Controls.Add(comboBoxNotifyAdmin);
            Controls.Add(labelCourseNotesForAdmin);
            Controls.Add(textBoxCourseNotesForAdmin);
            Name = "CourseOptionsControl";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
