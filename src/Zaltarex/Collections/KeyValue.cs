/*
 * Holds one key and one value together as a mutable pair with public fields.
 */
namespace Zaltarex.Collections {
    public class KeyValue<TKey, TValue> {
        public TKey Key;
        public TValue Value;

        public KeyValue(TKey key, TValue value) {
            this.Key = key;
            this.Value = value;
        }
    }
}
