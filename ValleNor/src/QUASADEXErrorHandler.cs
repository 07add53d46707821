namespace ValleNor
{
    #region QUASADEXErrorHandler Class

    /// <summary>
    /// Receives the error details the native client reports: a description with its major,
    /// minor and system error numbers.
    /// </summary>
    public abstract class QUASADEXErrorHandler
    {
        public abstract void ErrorHandle(string str, int maj, int min, int sys);
    }
    #endregion
}
