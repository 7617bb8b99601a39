/*
 * A dialog for editing a view model's list of additional parameters. The constructor copies the
 * parent's parameters into the list box. The add and remove buttons change only the list box
 * items. Window_Closed clears the parent's list and refills it from the items, so edits reach the
 * parent only when the window closes. For a VcProject parent, a checkbox shows its
 * UseAdditionalParametersFromBatchProject flag, and the checkbox's hyperlink opens a second dialog
 * for that project's batch project.
 */
using BatchTool.AdditionalParametersProvider;
using BatchTool.GUI.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BatchTool.GUI
{
    public partial class AdditionalParameters : Window, INotifyPropertyChanged
    {

        /// <summary>
        /// Window_Closed writes the edited list back through this field; the constructor assigns
        /// the BaseViewModel argument directly, which compiles only because BaseViewModel converts
        /// to this interface.
        /// </summary>
        private IAdditionalParametersProvider _parent {get; set;}


        public AdditionalParameters(BaseViewModel parent) {
            InitializeComponent();
            Resources.MergedDictionaries.Add(BatchTool.LanguageManager.GetResourceDictionary());
            _parent = parent;
            DataContext = parent;

            // Any parent that is not a VcProject has no inherit flag, so the checkbox is collapsed
            // and the title gets the " - Batch Project" suffix.
            if (!(parent is BatchTool.VcProject))
            {
                useAdditionalParametersFromBatchProject.Visibility = Visibility.Collapsed;
                this.Title = this.Title + " - Batch Project"; 
            }
            else
            {
                useAdditionalParametersFromBatchProject.IsChecked = (parent as BatchTool.VcProject).UseAdditionalParametersFromBatchProject.IsEnabled;
                this.Title = this.Title + " - " + (parent as BatchTool.VcProject).VcProjectFile.GetFileName;
                // Each click opens a separate non-modal dialog on the batch project, which writes
                // back to that project when it closes, independently of this dialog.
                useAdditionalParametersFromBatchProject.hyperlink.Click += (s, e) =>
                {
                    AdditionalParameters adds = new AdditionalParameters((_parent as VcProject)._batchProject);
                    adds.Show();
                };
            }
            // The list box holds its own item list, so adding or removing entries here leaves the
            // parent's collection unchanged until Window_Closed.
            foreach (AdditionalParameter param in parent.AdditionalParameters)
            {
                AdditionalParametersList.Items.Add(param);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The new blank parameter is selected after the refresh so the user can go straight to
            // filling it in.
            AdditionalParametersList.Items.Add(new AdditionalParameter());
            AdditionalParametersList.Items.Refresh();
            AdditionalParametersList.SelectedIndex = AdditionalParametersList.Items.Count - 1;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected Remove gets null and does nothing; the catch
                // only logs, so a failed removal never closes the dialog.
                AdditionalParametersList.Items.Remove(AdditionalParametersList.SelectedItem);
                AdditionalParametersList.Items.Refresh();
            }
            catch (Exception ex)
                {Console.WriteLine("Int Warn: " + ex);}
        }
        
        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Close raises Closed, so this button also commits the edits.
            this.Close();
        }

        /// <summary>
        /// This runs on every close, including the title-bar X, so the dialog has no discard path;
        /// the parent's list ends up in the list box's display order.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if(_parent is BatchTool.VcProject)
            {
                (_parent as BatchTool.VcProject).UseAdditionalParametersFromBatchProject.IsEnabled = this.useAdditionalParametersFromBatchProject.IsChecked;
            }

            _parent.AdditionalParameters.Clear();
            foreach (AdditionalParameter parameter in AdditionalParametersList.Items)
            {
                _parent.AdditionalParameters.Add(parameter);
            }
        }

        /// <summary>
        /// A mouse press on the text block switches that control into edit mode.
        /// </summary>
        private void EditableTextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (sender as EditableTextBlock).IsInEditMode = true;
        }
    }
}
