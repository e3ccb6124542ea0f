/*
 * A CefSharp WPF browser control that sends Chromium an Accept-Language list built from the
 * configured culture, and manages mouse capture so Chromium gets a well-timed mouse leave.
 * Stylus-driven events pass straight to the base handlers. For real mouse input, the control
 * captures the mouse while the pointer is over its bounds. It forwards a leave only once the
 * pointer is outside and no button is held. The isCefMouseOver flag, shared by every handler,
 * gates that forwarding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Configuration;
using Autofac;
using CefSharp;
using CefSharp.Wpf;

namespace ElbeLia.Ai.Avatars.View
{
    internal sealed class AiAvatarsChromiumWebBrowser : ChromiumWebBrowser
    {
        private const string FallbackLanguage = "en-US";
        private const string FallbackNeutralLanguage = "en";
        private RequestContext requestContext;
        /// <summary>
        /// Set by a non-stylus enter or an in-bounds move, and cleared when a leave is forwarded,
        /// so repeated exits send only one leave.
        /// </summary>
        private bool isCefMouseOver;

        public AiAvatarsChromiumWebBrowser()
        {
            // The culture is read once, at construction. The RequestContext created here belongs
            // to this control and is released in Dispose.
            var application = ContainerFactoryBase.Container.Resolve<ICultureSetting>();
            requestContext = new RequestContext(new RequestContextSettings
            {
                AcceptLanguageList = CreateAcceptLanguageList(application.Culture)
            });

            RequestContext = requestContext;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                requestContext?.Dispose();
                // Cleared so that a second Dispose call finds nothing to dispose.
                requestContext = null;
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (e.StylusDevice is null)
            {
                this.isCefMouseOver = true;
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (e.StylusDevice is null)
            {
                var position = e.GetPosition(this);
                // The WPF leave is swallowed while the pointer is still inside or a button is
                // held, such as when dragging out of the view. The later move or mouse-up that
                // ends the drag sends the leave instead.
                if (IsPointerInside(position) || IsAnyMouseButtonPressed(e))
                {
                    return;
                }

                this.ReleaseCaptureAndNotifyCefMouseLeave(e);
                return;
            }

            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var notifyCefMouseLeave = false;

            if (e.StylusDevice is null)
            {
                var position = e.GetPosition(this);
                var isInside = this.IsPointerInside(position);

                if (isInside && !this.IsMouseCaptured)
                {
                    // Capture keeps moves outside the bounds flowing to this control, which is how
                    // a later move or mouse-up can notice the exit.
                    this.CaptureMouse();
                }
                else if (!isInside && this.IsMouseCaptured && !IsAnyMouseButtonPressed(e))
                {
                    notifyCefMouseLeave = true;
                }
            }

            base.OnMouseMove(e);

            // The flag is re-armed on every in-bounds move, so a leave can be forwarded again
            // after an earlier exit.
            if (e.StylusDevice is null && this.IsPointerInside(e.GetPosition(this)))
            {
                this.isCefMouseOver = true;
            }

            // The leave is sent after the base has handled the move, so Chromium gets the final
            // position before the leave.
            if (notifyCefMouseLeave)
            {
                this.ReleaseCaptureAndNotifyCefMouseLeave(e);
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.StylusDevice is null)
            {
                var position = e.GetPosition(this);
                // Releasing the last button outside the bounds ends a drag, so the deferred leave
                // is delivered here.
                if (!this.IsPointerInside(position) && !IsAnyMouseButtonPressed(e))
                {
                    this.ReleaseCaptureAndNotifyCefMouseLeave(e);
                }
            }
        }

        private void ReleaseCaptureAndNotifyCefMouseLeave(MouseEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            this.NotifyCefMouseLeave(e);
        }

        private void NotifyCefMouseLeave(MouseEventArgs e)
        {
            if (!this.isCefMouseOver)
            {
                return;
            }

            this.isCefMouseOver = false;
            base.OnMouseLeave(e);
        }

        private static bool IsAnyMouseButtonPressed(MouseEventArgs e)
        {
            return e.LeftButton == MouseButtonState.Pressed ||
                e.MiddleButton == MouseButtonState.Pressed ||
                e.RightButton == MouseButtonState.Pressed ||
                e.XButton1 == MouseButtonState.Pressed ||
                e.XButton2 == MouseButtonState.Pressed;
        }

        /// <summary>
        /// For example, "de-DE" gives "de-DE,de,en-US,en", while "en-US" gives just "en-US,en"
        /// because duplicates are skipped.
        /// </summary>
        private static string CreateAcceptLanguageList(CultureInfo culture)
        {
            var languages = new List<string> { culture.Name };
            AddIfMissing(languages, culture.TwoLetterISOLanguageName);
            AddIfMissing(languages, FallbackLanguage);
            AddIfMissing(languages, FallbackNeutralLanguage);
            return string.Join(",", languages);
        }

        private static void AddIfMissing(ICollection<string> languages, string language)
        {
            foreach (var existingLanguage in languages)
            {
                // Entries are compared ignoring case, so "EN" counts as already present when "en"
                // is listed.
                if (string.Equals(existingLanguage, language, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }

            languages.Add(language);
        }

        /// <summary>
        /// The bounds are half-open, so a point exactly at ActualWidth or ActualHeight counts as
        /// outside.
        /// </summary>
        private bool IsPointerInside(Point position)
        {
            return position.X >= 0
                && position.X < this.ActualWidth
                && position.Y >= 0
                && position.Y < this.ActualHeight;
        }
    }
}
