namespace PELRIMEX
{
    /// <summary>How a failure is reported.</summary>
    public enum Err
    {
        /// <summary>A modal message box.</summary>
        Dialog,
        /// <summary>A modeless message box.</summary>
        Show,
        /// <summary>Nothing is shown.</summary>
        Silent,
        /// <summary>The exception reaches the caller.</summary>
        Throw
    }
}
