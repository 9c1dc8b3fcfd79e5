namespace obroren
{
    /// <summary>
    /// - Normal - default mode
    /// - STO mode - means that when user presse STO button, this mode is enabled, 
    /// and when the next digit button is pressed it executes the mechanics connected to the STO function
    /// - RCL mode - action performed to RCL  
    /// - GTO mode - enter GTO address here.
    /// </summary>
    public enum RegisterOperationMode
    {
        /// <summary>
        /// Normal until STO, RCL or GTO is pressed. The next digit is then taken as a register or
        /// address.
        /// </summary>
        Normal,
        STOMode,
        RCLMode,
        GTOMode
    }
}
