/*
 * Two-valued fill direction, horizontal or vertical, with explicit values 0 and 1.
 */
namespace Microsoft.Drawing
{
    public enum FillDirection
    {
        LeftToRight = 0x00,
        TopToBottom = 0x01,
    }
}
