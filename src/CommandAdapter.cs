using System.Collections.Generic;

namespace BatchTool
{
    /// <summary>
    /// Base of the adapters that CommandAdapterFactory generates: holds the commands of one view
    /// model and runs around each of them.
    /// </summary>
    public class CommandAdapter
    {
        internal List<SimpleCommand> _commands = new List<SimpleCommand>();

        /// <summary>
        /// Called before every command.
        /// </summary>
        public virtual void DoBeforeCommand(CommandEventArgs e)
        {
        }

        /// <summary>
        /// Called after every command, also after a failed one. Raises CanExecuteChanged on every
        /// command, so views ask their Can... predicates again.
        /// </summary>
        public virtual void DoAfterCommand(CommandEventArgs e)
        {
            foreach (SimpleCommand command in _commands)
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Describes the command that runs.
    /// </summary>
    public class CommandInfo
    {
        public string Name { get; set; }
    }
}
