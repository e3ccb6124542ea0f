/*
 * Gallery button content identified by a read-only Guid.
 */
using System;

namespace Zaldaren.Windows.Forms.Ribbon 
{
    public interface IRibbonGalleryButtonContent 
    {
        Guid Id { get; }
    }
}
