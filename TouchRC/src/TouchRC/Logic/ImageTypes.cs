namespace TouchRC.Logic
{
    /// <summary>
    /// Static image types within the TouchRC project. Includes buttons and logos.
    /// </summary>
    public enum ImageTypes
    {
        /// <summary>
        /// Plus is zero and therefore the default of an unset field.
        /// </summary>
        Plus,
        Cross,
        Tick,
        Background,
        BackgroundL,
        Cogs,
        MenuUp,
        MenuDown,
        Remote,
        metadata_back,
        metadata_play,
    }
}
