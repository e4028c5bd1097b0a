/*
 * Two display orientations, with Landscape as the default zero value.
 */
namespace TouchRC.Classes
{
    public enum ScreenOrientation
    {
        Landscape,
        Portrait
    }
}
