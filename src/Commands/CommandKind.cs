namespace QBAppLaunchPad.Commands
{
    /// <summary>
    /// CommandKind
    /// </summary>
    public enum CommandKind
    {
        /// <summary>
        /// AppApplaunchpad.ExecuteQBCommand
        /// </summary>
        ExecuteQBCommand,
    }

    
}
