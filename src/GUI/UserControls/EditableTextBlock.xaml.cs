using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BatchTool.GUI.UserControls
{
    /// <summary>
    /// Shows its text in a text block, or in edit mode in a text box on the same text.
    /// </summary>
    public partial class EditableTextBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public EditableTextBlock()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// True shows the focused text box; leaving it or pressing Enter ends edit mode.
        /// </summary>
        public bool IsInEditMode
        {
            get { return textBox.Visibility == Visibility.Visible; }
            set
            {
                textBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                textBlock.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                // Focused once the click that started edit mode has been handled, so the row it
                // selects does not take the focus back.
                if (value)
                    Dispatcher.BeginInvoke(new Action(() => textBox.Focus()), DispatcherPriority.Input);
            }
        }

        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            IsInEditMode = false;
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                IsInEditMode = false;
        }
    }
}
