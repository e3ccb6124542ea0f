/*
 * Declares the handler signature for screenshot selected events, which carries a sender and event
 * arguments.
 */
namespace ElbeLia.Ribbon.Popups;


public delegate void ScreenshotSelectedEventHandler(object sender, ScreenshotSelectedEventArgs e);
