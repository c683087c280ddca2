namespace CalsaRix
{
    /// <summary>
    /// Levels for Tool_Logger.WriteLog: lower is more important.
    /// </summary>
    public static class LogLevel
    {
        public const int Error = 1;
        public const int Info = 2;
        public const int Debug = 3;
    }
}
