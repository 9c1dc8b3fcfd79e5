namespace obroren
{
    /// <summary>
    /// we need to know in which mode is the keypad. 
    /// Keypad mode will change according to the user pressing of either [g] or [f]
    /// </summary>
    public enum KeypadMode
    {
        /// <summary>
        /// Normal until f or g is pressed, then the next key uses that shifted function.
        /// </summary>
        Normal,
        gMode,
        fMode
    }
}
