namespace MediaBaseMobile.UI
{
    /// <summary>
    /// The colour scheme, shared with the drag racing program through ThemeBase.
    /// </summary>
    public class Theme : test.ThemeBase<Theme> { }
}
