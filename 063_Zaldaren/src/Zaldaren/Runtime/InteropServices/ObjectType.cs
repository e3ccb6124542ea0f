namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The GDI object types GetObjectType returns (the OBJ_ values), under both names their callers use.
/// </summary>
public enum ObjectType : uint
{
    OBJ_METADC = 4, ObjMetaDc = OBJ_METADC,
    OBJ_FONT = 6, ObjFont = OBJ_FONT,
    OBJ_METAFILE = 9, ObjMetafile = OBJ_METAFILE,
    OBJ_ENHMETADC = 12, ObjEnhmetadc = OBJ_ENHMETADC,
    OBJ_ENHMETAFILE = 13, ObjEnhmetafile = OBJ_ENHMETAFILE,
}
