namespace TouchRC.Custom_Controls
{
    /// <summary>
    /// Placeholder for special remote controls, thiyse are the remove remote items
    /// </summary>
    public enum RemoteControlSpecial
    {
        /// <summary>
        /// The single value is zero, so it is also the default.
        /// </summary>
        RemoveRemote,        
    }
}
