/*
 * Resampling hint with explicit values 0 to 4, so its numeric order is fixed.
 */
namespace Microsoft.Drawing
{
    public enum InterpolationHint
    {
        InterpolationHintDefault = 0x00,
        InterpolationHintNearestNeighbor = 0x01,
        InterpolationHintBilinear = 0x02,
        InterpolationHintAveraging = 0x03,
        InterpolationHintBicubic = 0x04,
    }
}
