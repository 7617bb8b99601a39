/*
 * Code-behind for a settings window that loads stored values into its controls when the window
 * loads, marks invalid paths with error images as the user edits, and writes settings back to
 * SettingsController. The checkbox settings are written as soon as they are toggled. The three
 * paths and the report type are written only when the window closes. Every edit ends in
 * ShowWrongSettings, so the error images follow the current control values rather than the stored
 * ones.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BatchTool.GUI;
using CGTLib; // for VERICUT Path: SystemVariable
using VELMEZOLib;
using VELMEZOLib.Converters;
using Microsoft.Win32;

namespace BatchTool.GUI
{
    /// <summary>
    /// Interaction logic for SettingsDialog.xaml
    /// </summary>
    public partial class SettingsDialog : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to no local first, so it checks and raises the event in two separate
        /// reads of PropertyChanged.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #region ctor
        public SettingsDialog()
        {
            // The language dictionary is merged before InitializeComponent so that resources the
            // XAML refers to while it loads can already be found.
            Resources.MergedDictionaries.Add(LanguageManager.GetResourceDictionary());
            DataContext = this;
            InitializeComponent();
        }

        #endregion ctor

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Offers the path from the system variable as a dropdown choice. The next line then
            // sets Text to the stored value, which can differ from that item.
            comboVERICUT.Items.Add(SystemVariables.GetSystemProperty(SystemVariables.SystemVariable.VERICUT));
          
            comboVERICUT.Text = SettingsController.GetSetting(SettingsController.SettingName.VERICUT_PATH);
            textPDF.Text = SettingsController.GetSetting(SettingsController.SettingName.PDF_PATH);
            textWebbrowser.Text = SettingsController.GetSetting(SettingsController.SettingName.BROWSER_PATH);
            // The stored index goes straight to SelectedIndex. A stored value that is not a whole
            // number from 0 to 65535 makes Convert.ToUInt16 throw.
            comboBoxReportType.SelectedIndex = Convert.ToUInt16(SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE));
            // Compares with "True" because the checkbox handlers store bool.ToString(). The
            // comparison is case-sensitive, so any other text loads as unchecked. Setting
            // IsChecked here raises the Checked handlers, which write the same value back.
            chkAdditionalParameters.IsChecked = SettingsController.GetSetting(SettingsController.SettingName.AdditionalParametersActive) == "True";
            checkBoxDefaultBrowser.IsChecked = SettingsController.GetSetting(SettingsController.SettingName.UseDefaultBrowser) == "True";
            chkOpenAfterSimulation.IsChecked = SettingsController.GetSetting(SettingsController.SettingName.OpenVericutAfterSimulation) == "True";
            ShowWrongSettings();
        }

        /// <summary>
        /// Recomputes every error image from the current control text, not from saved settings.
        /// When the default browser is used, the browser and PDF paths are neither editable nor
        /// checked.
        /// </summary>
        private void ShowWrongSettings()
        {
            imageErrorVericut.Visibility = VisibilityConverter.Convert(!(SettingsController.IsSettingValid(SettingsController.SettingName.VERICUT_PATH, comboVERICUT.Text)));
            stackPanelBrowserPaths.IsEnabled = checkBoxDefaultBrowser.IsChecked == false;
            if (checkBoxDefaultBrowser.IsChecked == false)
            {
                imageErrorWebbrowser.Visibility = VisibilityConverter.Convert(!(SettingsController.IsSettingValid(SettingsController.SettingName.BROWSER_PATH, textWebbrowser.Text)));
                imageErrorPDF.Visibility = VisibilityConverter.Convert(!(SettingsController.IsSettingValid(SettingsController.SettingName.PDF_PATH, textPDF.Text)));
            }
            else
            {
                imageErrorWebbrowser.Visibility = Visibility.Collapsed;
                imageErrorPDF.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Saving is done in Window_Closing, so closing the window any other way saves the same
        /// values as this button.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void buttonChooseVericut_Click(object sender, RoutedEventArgs e)
        {
            string fileName = ChooseFile(LanguageManager.GetString("mmSettingsChooseVericut"), ".bat", "(vericut.bat)|*.bat");
            // ChooseFile returns an empty string when the dialog is cancelled, so the field keeps
            // its old value in that case.
            if (fileName != "")
                comboVERICUT.Text = fileName;
            ShowWrongSettings();
        }

        private void buttonChoosePDF_Click(object sender, RoutedEventArgs e)
        {
            string fileName = ChooseFile(LanguageManager.GetString("mmSettingsChoosePDF"), ".exe", "(.exe)|*.exe");
            if (fileName != "")
                textPDF.Text = fileName;
            ShowWrongSettings();
        }

        private void buttonChooseWebbrowser_Click_1(object sender, RoutedEventArgs e)
        {
            string fileName = ChooseFile(LanguageManager.GetString("mmSettingsChooseWebbrowser"), ".exe", "(.exe)|*.exe");
            if (fileName != "")
                textWebbrowser.Text = fileName;
            ShowWrongSettings();
        }

        /// <summary>
        /// Returns the single selected file, or the dialog's unchanged empty FileName when nothing
        /// is chosen. The extension filter is only a hint, because typed names are not restricted
        /// by it.
        /// </summary>
        private static string ChooseFile(string dialogTitle, string defaultExt, string filter)
        {
            OpenFileDialog fileSelectDialog = new OpenFileDialog()
            {
                Filter = filter,
                DefaultExt = defaultExt,
                Multiselect = false,
                Title = dialogTitle,
                CheckPathExists = true
            };

            fileSelectDialog.ShowDialog();
            return fileSelectDialog.FileName;
        }

        /// <summary>
        /// The values are written before validation, so they stay stored even when the user cancels
        /// the close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SettingsController.SetSetting(SettingsController.SettingName.VERICUT_PATH, comboVERICUT.Text);
            SettingsController.SetSetting(SettingsController.SettingName.PDF_PATH, textPDF.Text);
            SettingsController.SetSetting(SettingsController.SettingName.BROWSER_PATH, textWebbrowser.Text);
            // Stored as the item index and read back by Convert.ToUInt16 on load. With the XAML
            // order, "0" is PDF and "1" is HTML, so reordering the items changes what saved values
            // mean.
            SettingsController.SetSetting(SettingsController.SettingName.REPORT_TYPE,comboBoxReportType.SelectedIndex.ToString());
          
            ShowWrongSettings();
            // Answering Yes lets the window close with the incomplete settings. Answering No sets
            // e.Cancel, which keeps the dialog open for correction.
            if (SettingsController.IsAnySettingInvalid())
            {
                if (MessageBox.Show(LanguageManager.GetString("errSettingsNotCompleteMessage"), LanguageManager.GetString("errCancel"), MessageBoxButton.YesNo, MessageBoxImage.Hand) == MessageBoxResult.No)
                    e.Cancel = true;
            }
        }

        private void comboBoxReportType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ShowWrongSettings();
        }

        private void comboVERICUT_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ShowWrongSettings();
        }

        /// <summary>
        /// Shared by the path text boxes, so typing in any of them refreshes all error images.
        /// </summary>
        private void text_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            ShowWrongSettings();
        }

        private void textWebbrowser_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            ShowWrongSettings();
        }

        /// <summary>
        /// KeyUp covers typing in the editable combo box, where SelectionChanged does not fire.
        /// </summary>
        private void comboVERICUT_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ShowWrongSettings();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked == true turns an indeterminate (null) state into False before it is
            // stored. The value is written right away, unlike the path settings.
            SettingsController.SetSetting(SettingsController.SettingName.UseDefaultBrowser, (checkBoxDefaultBrowser.IsChecked == true).ToString());
            ShowWrongSettings();
        }

        private void checkBoxDefaultBrowser_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same write as the Checked handler. It reads the new state, so one body serves both
            // events.
            SettingsController.SetSetting(SettingsController.SettingName.UseDefaultBrowser, (checkBoxDefaultBrowser.IsChecked == true).ToString());
            ShowWrongSettings();
        }

        private void chkAdditionalParameters_Checked(object sender, RoutedEventArgs e)
        {
            // Stored as "True" or "False", matching the string test in Window_Loaded.
            SettingsController.SetSetting(SettingsController.SettingName.AdditionalParametersActive, (chkAdditionalParameters.IsChecked == true).ToString());
            ShowWrongSettings();
        }

        private void chkAdditionalParameters_Unchecked(object sender, RoutedEventArgs e)
        {
            SettingsController.SetSetting(SettingsController.SettingName.AdditionalParametersActive, (chkAdditionalParameters.IsChecked == true).ToString());
            ShowWrongSettings();
        }

        private void chkOpenAfterSimulation_Checked(object sender, RoutedEventArgs e)
        {
            // Persisted immediately, so this choice survives even when the close is later
            // cancelled.
            SettingsController.SetSetting(SettingsController.SettingName.OpenVericutAfterSimulation, (chkOpenAfterSimulation.IsChecked == true).ToString());
            ShowWrongSettings();
        }

        private void chkOpenAfterSimulation_Unchecked(object sender, RoutedEventArgs e)
        {
            SettingsController.SetSetting(SettingsController.SettingName.OpenVericutAfterSimulation, (chkOpenAfterSimulation.IsChecked == true).ToString());
            ShowWrongSettings();
        }
    }
}
