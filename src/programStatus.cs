namespace obroren
{
    /// <summary>
    /// Commands are recorded or executed by running or stopping the program.
    /// </summary>
    public enum ProgramStatus
    {
        /// <summary>
        /// STOPPED, RUNNING or PAUSED state of the stored program.
        /// </summary>
        STOPPED,
        RUNNING,
        PAUSED
    }
}
