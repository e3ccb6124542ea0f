/*
 * A disposable callout with a title, content, badge and feedback id. It is positioned from a base
 * location component plus a Point offset. The DismissCalloutWindow overload taking sender and
 * EventArgs matches EventHandler, so it can be attached directly to an event.
 */
using System;
using System.Drawing;

namespace Zaldaren.Model;

public interface ICallout : IDisposable
{
    ICalloutBaseLocationComponent BaseLocationComponent { get; set; }

    Point Offset { get; set; }

    string Title { get; }

    string Content { get; }

    void DismissCalloutWindow(object sender, EventArgs e);

    void DismissCalloutWindow();

    void ShowCalloutWindow();

    void UpdateLocation();

    FeatureBadgeType BadgeType { get; }

    InProductContentId InProductContentFeedbackId { get; }
}
