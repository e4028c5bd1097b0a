/*
 * Byte alpha endpoints: 0x00 fully transparent, 0xFF fully opaque.
 */
namespace Microsoft.Drawing
{
    public enum SourceConstantAlpha : byte
    {
        Transparent = 0x00,
        Opaque = 0xFF
    }
}
