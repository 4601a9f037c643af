namespace QBAppLaunchPad.ViewModel
{
    /// <summary>
    /// AppTypes
    /// </summary>
    public enum AppTypes
    {
        /// <summary>
        /// Application type LPENTCHECKER
        /// </summary>
        LPENTCHECKER,
        /// <summary>
        /// Application type LPLOGIN
        /// </summary>
        LPLOGIN,
        /// <summary>
        /// Application type SYNCMGR
        /// </summary>
        SYNCMGR,
        /// <summary>
        /// Application type IDS
        /// </summary>
        IDS,
        /// <summary>
        /// Application type IDP
        /// </summary>
        IDP,
        /// <summary>
        /// Application type QAD
        /// </summary>
        QAD,
    }
}
