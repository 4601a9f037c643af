/*
 * Event arguments that carry one CommandKind, set once in the constructor and read back through
 * the read-only Command property.
 */
using System;

namespace QBAppLaunchPad.Commands
{
    
    public class ExecutedCommandEventArgs : EventArgs
    {
        private CommandKind _Kind;

		public ExecutedCommandEventArgs(CommandKind command)
		{
            _Kind = command;
		}

        public CommandKind Command
        {
            get
            {
                return _Kind;
            }
        }
    }
}
