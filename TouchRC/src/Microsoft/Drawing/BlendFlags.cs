/*
 * Byte-sized value for the BlendFunction.BlendFlags field; only zero is defined.
 */
namespace Microsoft.Drawing
{
    public enum BlendFlags : byte
    {
        Zero = 0x00
    }
}
