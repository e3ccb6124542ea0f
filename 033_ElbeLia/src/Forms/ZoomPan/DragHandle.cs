namespace ElbeLia.Forms.ZoomPan;

/// <summary>
/// Which part of the crop rectangle the pointer is over; None means the pointer is outside the
/// preview image.
/// </summary>
internal enum DragHandle
{
    TL, // Top left
    TR, // Top right
    BL, // Bottom Left
    BR, // Bottom Right
    Center, // In the middle of the cropped area
    None, // Nothing, outside of preview image
}
