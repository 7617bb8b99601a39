using System.Windows;

namespace BatchTool.GUI
{
    /// <summary>
    /// Shows the program's name and version; OK closes it.
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
            var assemblyName = typeof(BatchProject).Assembly.GetName();
            textProgram.Text = assemblyName.Name + " " + assemblyName.Version.Major + "." + assemblyName.Version.Minor;
        }
    }
}
