/*
 * Value type bundling integer Width and Offset, a string Align and an Rtl flag.
 */
namespace Zaldaren.Text {
    public struct BulletInfo {
        public int Width;
        public int Offset;
        public string Align;
        public bool Rtl;
    }
}
