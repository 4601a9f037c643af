namespace QBAppLaunchPad.ViewModel
{
    /// <summary>
    /// ApplicationStates
    /// </summary>
    public enum ApplicationStates
    {
        /// <summary>
        /// NewApp
        /// </summary>
        NewApp,
        /// <summary>
        /// PreActivation
        /// </summary>
        PreActivation,
        /// <summary>
        /// Activating
        /// </summary>
        Activating,
        /// <summary>
        /// Syncing
        /// </summary>
        Syncing,
        /// <summary>
        /// SetupComplete
        /// </summary>
        SetupComplete,
        /// <summary>
        /// Error
        /// </summary>
        Error,
        /// <summary>
        /// SyncError
        /// </summary>
        SyncError,

    }
}
