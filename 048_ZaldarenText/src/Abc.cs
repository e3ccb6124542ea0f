/*
 * Mutable value type carrying three public float fields: A, B and C.
 */
namespace Zaldaren.Text {
    public struct Abc {
        public float A, B, C;
    }
}
