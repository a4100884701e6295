/*
 * Pairs an unsigned integer tag with an EnhancedKeyUsage value.
 */
namespace nsoftware.core {
	internal struct TaggedValue {
        internal uint Tag;
        internal EnhancedKeyUsage Value;
    }
}
