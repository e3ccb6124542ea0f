/*
 * Binds a ReachData object to a panel of course options (duration, completion certificate, due
 * date, admin to notify and notes for that admin) and writes each user edit straight back into
 * that object. Initialize must run first: it stores the data, loads it into the controls and
 * attaches the date picker handler, and InitializeAdmins reads the admin list from it. Until then
 * every event handler returns at once on a null reachData. DisableUi detaches the handlers while
 * it resets the controls, so the reset is not written into the data.
 */
namespace Zaldaren.Design.Publish.ReachThreeSixty {
    using System;
    using System.Linq;
    using Zaldaren.Configuration.Subscriptions;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.ReachThreeSixty;
    using Zaldaren.Windows.Forms;
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed partial class CourseOptionsControl : BaseUserControl {
        /// <summary>
        /// Stored into the due date's Days and shown whenever Initialize finds Days equal to 0.
        /// </summary>
        private const int DefaultDueDateDays = 14;

        /// <summary>
        /// Set only by Initialize and not cleared afterwards, including by DisableUi.
        /// </summary>
        private ReachData reachData;
        /// <summary>
        /// Dates from this day up to DateTime.MaxValue are blacked out in the picker, and the
        /// picker's display range ends here.
        /// </summary>
        private readonly DateTime arbitraryUpperLimitOnDueDate = new DateTime(2038, 1, 1);

        /// <summary>
        /// The combo box gets exactly two items, the Date string and the Days string, and starts on
        /// Days. Past dates and dates from the upper limit on cannot be picked. Events are
        /// subscribed last, so setting the combo text here fires no handler.
        /// </summary>
        public CourseOptionsControl() {
            InitializeComponent();
            comboBoxDueDateType.Items.Clear();
            comboBoxDueDateType.Items.Add(DueTypeToUiString(CourseDueType.Specific));
            comboBoxDueDateType.Items.Add(DueTypeToUiString(CourseDueType.Relative));
            comboBoxDueDateType.Text = DueTypeToUiString(CourseDueType.Relative);
            wpfDatePicker.BlackoutDates.AddDatesInPast();
            wpfDatePicker.BlackoutDates.Add(new System.Windows.Controls.CalendarDateRange(arbitraryUpperLimitOnDueDate, DateTime.MaxValue));
            wpfDatePicker.DisplayDateStart = DateTime.Today;
            wpfDatePicker.DisplayDateEnd = arbitraryUpperLimitOnDueDate;
            SubscribeEvents();
        }

        /// <summary>
        /// The handlers are detached first so that none of these resets reach reachData. The
        /// finally block reattaches them even if a reset throws. Minutes are reset to 30, not 0.
        /// </summary>
        public void DisableUi() {
            UnsubscribeEvents();
            try {
                checkBoxCourseDuration.Checked = false;
                textHours.Value = 0;
                textMinutes.Value = 30;
                textHours.Enabled = textMinutes.Enabled = false;
                checkBoxCourseCompletionCertificate.Checked = false;
                checkBoxCourseDueDate.Checked = false;
                comboBoxDueDateType.Enabled = false;
                comboBoxDueDateType.Text = DueTypeToUiString(CourseDueType.Relative);
                textDays.Text = "";
                textDays.Enabled = false;
                datePickerHost.Visible = false;
                comboBoxNotifyAdmin.Enabled = false;
                comboBoxNotifyAdmin.SelectedItem = null;
                textBoxCourseNotesForAdmin.Text = "";
            } finally {
                SubscribeEvents();
            }
        }

        /// <summary>
        /// Traced case by case, the result is the Date string when dueType is Specific and the Days
        /// string otherwise. For None with current text Days, the switch default returns the
        /// current text, which is Days.
        /// </summary>
        private string ReachDataDueDateAsComboBoxString(CourseDueType dueType, string currentComboBoxText) {
            if (UiStringToDueType(currentComboBoxText) is CourseDueType.Specific or CourseDueType.None) {
                return dueType == CourseDueType.Specific
                    ? DueTypeToUiString(CourseDueType.Specific)
                    : DueTypeToUiString(CourseDueType.Relative);
            }

            switch (dueType) {
                case CourseDueType.Specific:
                    return DueTypeToUiString(CourseDueType.Specific);
                case CourseDueType.Relative:
                    return DueTypeToUiString(CourseDueType.Relative);
                default:
                    return currentComboBoxText;
            }
        }

        /// <summary>
        /// reachData is assigned before any control is touched, so a handler fired by a value
        /// change below writes to the new data.
        /// </summary>
        public void Initialize(ReachData data) {
            reachData = data;
            checkBoxCourseDuration.Checked = reachData.CourseDurationEnabled;
            textHours.Value = reachData.CourseDuration.Hours;
            textMinutes.Value = reachData.CourseDuration.Minutes;
            textHours.Enabled = textMinutes.Enabled = reachData.CourseDurationEnabled;
            checkBoxCourseCompletionCertificate.Checked = reachData.CourseCompletionCertificateEnabled;
            checkBoxCourseDueDate.Checked = reachData.CourseDueDateEnabled;
            comboBoxDueDateType.Enabled = reachData.CourseDueDateEnabled;
            // If this changes the combo text, the text handler re-derives DueType from the new
            // text and the due-date checkbox, setting None when the checkbox is unchecked.
            comboBoxDueDateType.Text = ReachDataDueDateAsComboBoxString(reachData.CourseDueDate.DueType, comboBoxDueDateType.Text);
            // A stored Days of 0 is replaced in the data itself, not just in the control, so the
            // data holds 14 afterwards.
            if (reachData.CourseDueDate.Days == 0) {
                reachData.CourseDueDate.Days = DefaultDueDateDays;
            }
            textDays.Value = reachData.CourseDueDate.Days;
            textDays.Enabled = reachData.CourseDueDateEnabled;
            textDays.Visible = UiStringToDueType(comboBoxDueDateType.Text) == CourseDueType.Relative;

            // DisplayDateStart is today as of construction. An earlier stored date is moved up to
            // it in the data so it is not a blacked-out selection. If DisplayDateStart is null,
            // the lifted comparison is false and nothing changes.
            if (reachData.CourseDueDate.Date < wpfDatePicker.DisplayDateStart) {
                reachData.CourseDueDate.Date = wpfDatePicker.DisplayDateStart ?? DateTime.Today;
            }
            wpfDatePicker.SelectedDate = reachData.CourseDueDate.Date;
            // The handler is detached before it is attached, so calling Initialize more than once
            // still runs it only once. A cleared selection (null) keeps the previous stored date
            // rather than storing null.
            wpfDatePicker.SelectedDateChanged -= WpfDatePickerOnSelectedDateChanged;
            wpfDatePicker.SelectedDateChanged += WpfDatePickerOnSelectedDateChanged;
            // Only one of textDays and datePickerHost is visible, because they share the same
            // position.
            datePickerHost.Visible = UiStringToDueType(comboBoxDueDateType.Text) == CourseDueType.Specific;
            datePickerHost.Enabled = reachData.CourseDueDateEnabled;
            textBoxCourseNotesForAdmin.Text = reachData.NotesForAdmin;
        }

        private void WpfDatePickerOnSelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (reachData == null) {
                return;
            }
            // Only fires once Initialize has attached it.
            reachData.CourseDueDate.Date = wpfDatePicker.SelectedDate ?? reachData.CourseDueDate.Date;
        }

        /// <summary>
        /// Re-chains each control to the right edge of the one before it, for example after label
        /// text changes their widths. The date picker host takes textDays' position because the two
        /// occupy the same spot.
        /// </summary>
        public void UpdateControls() {
            textHours.Left = checkBoxCourseDuration.Right + 3;
            labelHours.Left = textHours.Right + 3;
            textMinutes.Left = labelHours.Right + 3;
            labelMinutes.Left = textMinutes.Right + 3;
            comboBoxDueDateType.Left = checkBoxCourseDueDate.Right + 3;
            textDays.Left = comboBoxDueDateType.Right + 8;
            datePickerHost.Left = textDays.Left;
        }

        /// <summary>
        /// Requires Initialize first, because it reads reachData.AdminProfiles and UpdateValidity
        /// reads reachData.NotifyAdminId.
        /// </summary>
        public void InitializeAdmins() {
            // With this permission the admin notify and notes rows are hidden, and the control
            // shrinks by a fixed 87 pixels. Validity is not updated on this path.
            if (SubscriptionPermissions.ManageReachContent.HasPermission) {
                labelNotifyAdmin.Visible = false;
                comboBoxNotifyAdmin.Visible = false;
                labelCourseNotesForAdmin.Visible = false;
                textBoxCourseNotesForAdmin.Visible = false;
                Height -= 87;
                return;
            }

            comboBoxNotifyAdmin.Items.Clear();
            // Admins are listed by last name, then by first name.
            foreach (AdminProfile admin in reachData.AdminProfiles.OrderBy(p => p.LastName).ThenBy(p => p.FirstName)) {
                comboBoxNotifyAdmin.AddItem(new ReachAdminComboBoxItem(admin));
            }

            // A sole admin is selected automatically. Otherwise the stored NotifyAdminId is
            // reselected, or nothing is selected when no item matches.
            if (comboBoxNotifyAdmin.Items.Count == 1) {
                comboBoxNotifyAdmin.SelectedIndex = 0;
            } else {
                comboBoxNotifyAdmin.SelectedItem = comboBoxNotifyAdmin.Items
                    .Cast<ReachAdminComboBoxItem>()
                    .FirstOrDefault(i => i.AdminProfile.UserId == reachData.NotifyAdminId);
            }
            comboBoxNotifyAdmin.Invalidate();
            UpdateValidity();
        }

        private void SubscribeEvents() {
            checkBoxCourseDuration.CheckedChanged += CheckBoxCourseDurationOnCheckedChanged;
            textHours.Leave += TextHoursOnLeave;
            textMinutes.Leave += TextMinutesOnLeave;
            checkBoxCourseDueDate.CheckedChanged += CheckBoxCourseDueDateOnCheckedChanged;
            checkBoxCourseCompletionCertificate.CheckedChanged += CheckBoxCourseCompletionCertificateOnCheckedChanged;
            comboBoxDueDateType.TextChanged += ComboBoxDueDateTypeOnTextChanged;
            textDays.Leave += TextDaysOnLeave;
            comboBoxNotifyAdmin.TextChanged += ComboBoxNotifyAdminOnTextChanged;
            textBoxCourseNotesForAdmin.TextChanged += TextBoxCourseNotesForAdminOnTextChanged;
        }

        /// <summary>
        /// Matches the typed text against item texts, ignoring case. If several items match, the
        /// last one wins. With no match, the selection and NotifyAdminId both become null.
        /// </summary>
        private void ComboBoxNotifyAdminOnTextChanged(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            ReachAdminComboBoxItem selectedItem = null;
            foreach (object item in comboBoxNotifyAdmin.Items) {
                if (item is ReachAdminComboBoxItem adminItem && adminItem.Text.Equals(comboBoxNotifyAdmin.Text, StringComparison.OrdinalIgnoreCase)) {
                    selectedItem = adminItem;
                }
            }
            comboBoxNotifyAdmin.SelectedItem = selectedItem;
            reachData.NotifyAdminId = selectedItem?.AdminProfile?.UserId;
            UpdateValidity();
        }

        /// <summary>
        /// The parent Target is marked valid when an admin id is stored or when there are no admins
        /// to choose from. Any other parent is left alone.
        /// </summary>
        private void UpdateValidity() {
            if (Parent is Target target) {
                target.IsValid = !string.IsNullOrEmpty(reachData.NotifyAdminId) || comboBoxNotifyAdmin.ItemCount == 0;
            }
        }

        private void UnsubscribeEvents() {
            checkBoxCourseDuration.CheckedChanged -= CheckBoxCourseDurationOnCheckedChanged;
            textHours.Leave -= TextHoursOnLeave;
            textMinutes.Leave -= TextMinutesOnLeave;
            checkBoxCourseDueDate.CheckedChanged -= CheckBoxCourseDueDateOnCheckedChanged;
            checkBoxCourseCompletionCertificate.CheckedChanged -= CheckBoxCourseCompletionCertificateOnCheckedChanged;
            comboBoxDueDateType.TextChanged -= ComboBoxDueDateTypeOnTextChanged;
            textDays.Leave -= TextDaysOnLeave;
            comboBoxNotifyAdmin.TextChanged -= ComboBoxNotifyAdminOnTextChanged;
            textBoxCourseNotesForAdmin.TextChanged -= TextBoxCourseNotesForAdminOnTextChanged;
        }

        /// <summary>
        /// The controls are reloaded from the stored duration, so what FromHoursAndMinutes produced
        /// is what the user sees.
        /// </summary>
        private void PropagateTextToDuration() {
            if (reachData == null) {
                return;
            }

            int hours = (int)textHours.Value;
            int minutes = (int)textMinutes.Value;
            reachData.CourseDuration = CourseDuration.FromHoursAndMinutes(hours, minutes);
            textMinutes.Value = reachData.CourseDuration.Minutes;
            textHours.Value = reachData.CourseDuration.Hours;
            UpdateCourseDuration();
        }

        /// <summary>
        /// The LMS course gets TimeSpan's default text. For example, 1 hour 30 minutes gives
        /// "01:30:00", and an unchecked duration box gives "00:00:00".
        /// </summary>
        private void UpdateCourseDuration() {
            if (reachData == null) {
                return;
            }

            TimeSpan duration = checkBoxCourseDuration.Checked ? reachData.CourseDuration.ToTimeSpan() : TimeSpan.Zero;
            reachData.LmsData.Course.Duration = duration.ToString();
        }

        private void TextMinutesOnLeave(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            // A field left blank counts as 0 before the duration is rebuilt.
            if (string.IsNullOrWhiteSpace(textMinutes.Text)) {
                textMinutes.Value = 0;
            }
            PropagateTextToDuration();
        }

        private void TextHoursOnLeave(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            if (string.IsNullOrWhiteSpace(textHours.Text)) {
                textHours.Value = 0;
            }
            PropagateTextToDuration();
        }

        /// <summary>
        /// Enables the hour and minute fields only while the box is checked, and rewrites the LMS
        /// duration string to match.
        /// </summary>
        private void CheckBoxCourseDurationOnCheckedChanged(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            reachData.CourseDurationEnabled = checkBoxCourseDuration.Checked;
            textHours.Enabled = textMinutes.Enabled = reachData.CourseDurationEnabled;
            UpdateCourseDuration();
        }

        private void CheckBoxCourseCompletionCertificateOnCheckedChanged(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            reachData.CourseCompletionCertificateEnabled = checkBoxCourseCompletionCertificate.Checked;
        }

        /// <summary>
        /// A Specific type first forces the combo to Date, which may fire the text handler. Then a
        /// Specific or None type is re-derived from the combo, or set to None when unchecked. A
        /// Relative type is not changed here.
        /// </summary>
        private void CheckBoxCourseDueDateOnCheckedChanged(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            reachData.CourseDueDateEnabled = checkBoxCourseDueDate.Checked;
            if (reachData.CourseDueDate.DueType is CourseDueType.Specific or CourseDueType.None) {
                if (reachData.CourseDueDate.DueType != CourseDueType.None) {
                    comboBoxDueDateType.Text = ReachDataDueDateAsComboBoxString(reachData.CourseDueDate.DueType, comboBoxDueDateType.Text);
                }
                reachData.CourseDueDate.DueType = checkBoxCourseDueDate.Checked
                    ? UiStringToDueType(comboBoxDueDateType.Text)
                    : CourseDueType.None;
            }
            comboBoxDueDateType.Enabled = reachData.CourseDueDateEnabled;
            textDays.Visible = UiStringToDueType(comboBoxDueDateType.Text) == CourseDueType.Relative;
            textDays.Enabled = reachData.CourseDueDateEnabled;
            datePickerHost.Visible = UiStringToDueType(comboBoxDueDateType.Text) == CourseDueType.Specific;
            datePickerHost.Enabled = reachData.CourseDueDateEnabled;
        }

        /// <summary>
        /// DueType follows the combo text only while the due-date box is checked, and is None
        /// otherwise. Visibility always follows the text.
        /// </summary>
        private void ComboBoxDueDateTypeOnTextChanged(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            reachData.CourseDueDate.DueType = checkBoxCourseDueDate.Checked
                ? UiStringToDueType(comboBoxDueDateType.Text)
                : CourseDueType.None;
            textDays.Visible = UiStringToDueType(comboBoxDueDateType.Text) == CourseDueType.Relative;
            textDays.Enabled = reachData.CourseDueDateEnabled;
            datePickerHost.Visible = UiStringToDueType(comboBoxDueDateType.Text) == CourseDueType.Specific;
            datePickerHost.Enabled = reachData.CourseDueDateEnabled;
        }

        private void TextDaysOnLeave(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            // The designer limits this field to whole numbers from 1 to 999, so the cast drops no
            // fraction.
            reachData.CourseDueDate.Days = (int)textDays.Value;
        }

        private void TextBoxCourseNotesForAdminOnTextChanged(object sender, EventArgs e) {
            if (reachData == null) {
                return;
            }

            reachData.NotesForAdmin = textBoxCourseNotesForAdmin.Text;
        }

        /// <summary>
        /// Any type other than Specific or Relative maps to a shared "None" string, which is not
        /// one of the combo items.
        /// </summary>
        private static string DueTypeToUiString(CourseDueType type) {
            switch (type) {
                case CourseDueType.Specific:
                    return Resources.Date;
                case CourseDueType.Relative:
                    return Resources.Days;
                default:
                    return Zaldaren.Resources.Properties.Resources.None;
            }
        }

        /// <summary>
        /// Plain string equality, so any text other than the two item strings, including empty
        /// text, maps to None.
        /// </summary>
        private static CourseDueType UiStringToDueType(string type) {
            if (type == Resources.Date) {
                return CourseDueType.Specific;
            }
            if (type == Resources.Days) {
                return CourseDueType.Relative;
            }
            return CourseDueType.None;
        }
    }
}
