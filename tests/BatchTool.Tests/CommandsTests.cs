/*
 * Checks that a view model method marked with UiCommand is exposed on the view model's Commands
 * object as an ICommand named after the method. The test also checks that the matching
 * Can-prefixed method acts as its predicate, that Execute passes its parameter through, and that
 * CanExecuteChanged is raised.
 */
using System.Windows.Input;
using BatchTool;
using Xunit;

namespace BatchTool.Tests
{
    public class CommandsTests
    {
        public class ViewModel : BaseViewModel
        {
            public string Received;
            public bool Allowed;

            [UiCommand]
            public void Run(string parameter)
            {
                Received = parameter;
            }

            public bool CanRun()
            {
                return Allowed;
            }
        }

        [Fact]
        public void UiCommandMethodBecomesCommandWithItsCanPredicate()
        {
            var viewModel = new ViewModel();
            // The command is looked up by reflection under the method name "Run", because the test
            // knows only that name, not a compile-time member.
            var command = (ICommand)viewModel.Commands.GetType().GetProperty("Run").GetValue(viewModel.Commands);
            bool canExecuteChanged = false;
            command.CanExecuteChanged += (s, e) => canExecuteChanged = true;

            // Allowed starts false, so CanRun and therefore CanExecute start false.
            Assert.False(command.CanExecute(null));
            viewModel.Allowed = true;
            Assert.True(command.CanExecute(null));

            command.Execute("go");
            Assert.Equal("go", viewModel.Received);
            Assert.True(canExecuteChanged);
        }
    }
}
