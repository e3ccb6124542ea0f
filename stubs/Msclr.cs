// Stand-in for the C++/CLI support library's safe-bool marker (msclr), which the media engine's
// (004) handles answer their truth test with: a non-null string for true, null for false.
namespace msclr
{
    public struct _detail_class
    {
        public static readonly string _safe_true = string.Empty;
        public static readonly string _safe_false = null;
    }
}
