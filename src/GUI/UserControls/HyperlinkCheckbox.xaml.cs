using System.Windows.Controls;

namespace BatchTool.GUI.UserControls
{
    /// <summary>
    /// A check box with a hyperlink beside it.
    /// </summary>
    public partial class HyperlinkCheckbox : UserControl
    {
        public HyperlinkCheckbox()
        {
            InitializeComponent();
        }

        public bool IsChecked
        {
            get { return checkBox.IsChecked == true; }
            set { checkBox.IsChecked = value; }
        }
    }
}
