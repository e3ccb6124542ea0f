/*
 * Writes publish settings as XML through an IXmlTextWriter and exposes them as PublishString. It
 * writes a header, the general settings with active target index, prefix and directory, and the
 * settings for each target kind, and WriteFooterAndCloseXml ends the document. It is IDisposable,
 * so whoever creates it disposes it.
 */
using Zaldaren.Doubles.Xml;
using Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Publish
{
    public interface IPublishSettingsWriter : IDisposable
    {
        string PublishString { get; }
        IXmlTextWriter XmlWriter { get; }
        void WriteHeader();
        void WritePublishSettings(int activeTargetIndex, string activeTargetPrefix, string directory);
        void WriteAoTargetSettings(int reporting, int minimumViewCount, string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing, TrackingData trackingData);
        void WriteCdTargetSettings(string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing);
        void WriteLmsTargetSettings(string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing, ILmsData lmsData);
        void WriteWebTargetSettings(string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing);
        void WriteWordTargetSettings(string presenterId);
        void WriteFooterAndCloseXml();
    }
}
