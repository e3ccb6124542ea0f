namespace Zaldaren.Design.UI
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Zaldaren.Text.Forms;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Xml;
    using Instances = Zaldaren.Windows.Forms.Instances;

    /// <summary>
    /// Centralized window location management
    /// </summary>
    public static class WindowLocationHelper
    {
        /// <summary>
        /// Gets the point for the window if it fits the screen.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>The point where window can stated (if it fits)</returns>
        public static Point GetPreviousLocation(Form form)
        {
            // The setting is keyed by the form's full type name, so every instance of one form
            // class shares one saved position. Point.Empty is returned when there is no setting,
            // no bounds element, or bounds that do not fit the screen.
            var state = Point.Empty;
            var xmlState = Instances.EnvironmentSettings.GetSetting(form.GetType().FullName, string.Empty);
            if (!string.IsNullOrEmpty(xmlState))
            {
                XmlDocument node = new XmlDocument();
                try
                {
                    node.LoadXml(xmlState);
                    if (node.DocumentElement != null)
                    {
                        var searchBounds = node.DocumentElement.SelectSingleNode("bounds");
                        if (searchBounds != null)
                        {
                            // A missing x or y attribute reads as 0. The stored w and h are not
                            // read here; the form's current size is used for the fit test.
                            var x = System.Convert.ToInt32(XmlHelper.GetAttribute(searchBounds, "x", 0));
                            var y = System.Convert.ToInt32(XmlHelper.GetAttribute(searchBounds, "y", 0));

                            var rectangle = new Rectangle(
                                x,
                                y,
                                form.Width,
                                form.Height);

                            // The whole window must lie inside the virtual screen. For example, x
                            // = 1800 with a 300-wide form on a 1920-wide virtual screen fails.
                            if (!SystemInformation.VirtualScreen.Contains(rectangle))
                            {
                                state = Point.Empty;
                            }
                            else
                            {
                                state = new Point(
                                    x,
                                    y);
                            }
                        }
                    }
                }
                finally
                {
                    node = null;
                }
            }

            return state;
        }

        /// <summary>
        /// Force the specified form to position previously saved
        /// </summary>
        /// <param name="form">The form.</param>
        public static void RestoreLocation(Form form)
        {
            // The form is always shown in Normal state. Any saved windowstate is not applied here.
            form.WindowState = FormWindowState.Normal;

            // set window state
            var location = GetPreviousLocation(form);
            // Point.Empty also stands for no saved position, so a stored (0,0) centers the form as
            // well.
            if (location != Point.Empty)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(
                    location.X,
                    location.Y);
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Saves the dialog size and location.
        /// </summary>
        /// <param name="form">The form.</param>
        public static void SaveLocation(Form form)
        {
            // This overwrites the setting that GetPreviousLocation reads back on the next restore.
            var state = GetState(form);
            Instances.EnvironmentSettings.SetSetting(form.GetType().FullName, state);
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>Returns a string containing the state information for the current form object.</returns>
        private static string GetState(Form form)
        {
            using (var stream = new StringWriter())
            {
                // Produces a single-line document such as <form><bounds x="100" y="50" w="640"
                // h="480" /><windowstate>Normal</windowstate></form>.
                var writer = new XmlTextWriter(stream) { Formatting = System.Xml.Formatting.None };

                // write the tag to say that we are going to write this data
                writer.WriteStartDocument();
                writer.WriteStartElement("form");

                GetState(writer, form);

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();

                return stream.ToString();
            }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="form">The form.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Argument_NullException</exception>
        private static void GetState(XmlTextWriter writer, Form form)
        {
            // Bounds are written only for a Normal window, so a maximized or minimized form saves
            // no position and is centered on the next restore. windowstate is written for every
            // state except Minimized.
            if (writer == null)
            {
                throw new System.ArgumentNullException("writer");
            }

            // assign the search bounds
            if (form.WindowState == FormWindowState.Normal)
            {
                // store the location
                writer.WriteStartElement("bounds");
                writer.WriteAttributeString("x", System.Convert.ToString(form.Left));
                writer.WriteAttributeString("y", System.Convert.ToString(form.Top));
                writer.WriteAttributeString("w", System.Convert.ToString(form.Width));
                writer.WriteAttributeString("h", System.Convert.ToString(form.Height));
                writer.WriteEndElement();
            }

            if (form.WindowState != FormWindowState.Minimized)
            {
                writer.WriteElementString("windowstate", System.Enum.GetName(typeof(FormWindowState), form.WindowState));
            }
        }
    }
}
