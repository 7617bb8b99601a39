/*
 * The main window for a BatchProject. The constructor builds the title from the assembly version,
 * restores the saved window size and enables drag reordering of the project list. When the
 * DataContext becomes a BatchProject, the window subscribes to its events and acts on the startup
 * arguments: the first argument is opened or added depending on its extension, "--batchp" starts
 * batch processing, and "--close" arms an automatic shutdown once simulations are done. Menu and
 * drop handlers turn user actions into text commands passed to BatchProject.Command. On load,
 * invalid settings open the settings dialog before a background update check runs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using WPF.JoshSmith.ServiceProviders.UI;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;

namespace BatchTool.GUI {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// Assigned only in the DataContextChanged handler; every handler that uses it assumes that
        /// handler has already run.
        /// </summary>
        private BatchProject batchProject;
        /// <summary>
        /// Set by the "--close" argument and read by BatchProject_PropertyChanged.
        /// </summary>
        private bool closeWhenReady = false;

        //UI element toggles
        private bool AutoDiff4AllToggle = false;
        /// <summary>
        /// Each click flips the local flag and sends the new value to all projects; the flag is
        /// never read back from the projects, so the first click always sends True.
        /// </summary>
        private bool OptiPath4AllToggle = false;
        private bool Report4AllToggle = false;
        private bool IPFile4AllToggle = false;
        private bool Review4AllToggle = false;

        public MainWindow(String[] StartUpArgs) {
            InitializeComponent();
			
		//
		//version
		var assembly = typeof(BatchProject).Assembly;
		var assemblyName = assembly.GetName();
		this.Title = assemblyName.Name + " " + assemblyName.Version.Major + "." + assemblyName.Version.Minor + " by AlvoNix";

		//set up things for drag&drop
		var listViewDragManager = new ListViewDragDropManager<VcProject>(listViewProjects);

            //set up language
            Resources.MergedDictionaries.Add(BatchTool.LanguageManager.GetResourceDictionary());

            // A missing or non-numeric setting is only logged, and the size from the XAML stays in
            // effect.
            try {
                //load size
                this.Width = System.Convert.ToDouble(SettingsController.GetSetting(SettingsController.SettingName.WindowWidth));
                this.Height = System.Convert.ToDouble(SettingsController.GetSetting(SettingsController.SettingName.WindowHeight));
            }
            catch (Exception ex)
                {Console.WriteLine("Int Warn: " + ex);}

            this.DataContextChanged += (s, e) => {
                // The handler reacts only when the new context's ToString returns
                // "BatchTool.BatchProject". Arguments are handled inside it so their commands
                // reach the project that was just attached.
                if (e.NewValue.ToString() == "BatchTool.BatchProject") {
                    batchProject = (BatchProject)e.NewValue;
                    batchProject.ListChanged += BatchProject_ListChanged;
                    batchProject.PropertyChanged += BatchProject_PropertyChanged;
                    //check if passed argument can be opened
                    if(StartUpArgs.Count() > 0)
                    {
                        // These are substring tests, not extension tests, and they are
                        // independent: "a.vcbatch" sends "Open(a.vcbatch)", and a path that
                        // contains both substrings sends both commands.
                        if (StartUpArgs[0].ToLower().Contains(".vcbatch"))
                        {
                            batchProject.Command("Open(" + StartUpArgs[0] + ")");
                        }
                        if (StartUpArgs[0].ToLower().Contains(".vcproject"))
                        {
                            batchProject.Command("AddVcProject(" + StartUpArgs[0] + ")");
                        }
                    }
                    // Flags are matched case-insensitively in every argument, including the first.
                    // Any "--batchp" command is sent after the open or add command for the first
                    // argument.
                    foreach (String s1 in StartUpArgs)
                    {
                        if (s1.ToLower() == "--batchp")
                        {
                            batchProject.Command("StartBatchProcess");
                        }
                        else if (s1.ToLower() == "--close")
                        {
                            closeWhenReady = true;
                        }
                    }
                }
            };

            
        }

        private void BatchProject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Shutdown happens only when SimulationsStarted is reported while simulations have
            // started, batch mode is not running and nothing is left to simulate.
            if (closeWhenReady && e.PropertyName == "SimulationsStarted")
            {
                BatchProject project = sender as BatchProject;
                if (project.SimulationsStarted && !project.BatchModeIsRunning && !project.SomethingToSimulate)
                {
                    this.Dispatcher.InvokeShutdown();
                }
            }
        }

        //
        //revoke selection after drag and drop
        private void BatchProject_ListChanged(object sender, EventArgs e) {
            // ListChanged may be raised off the UI thread; Invoke refreshes synchronously on the
            // dispatcher thread in that case.
            if (listViewProjects.Dispatcher.CheckAccess()) {
                listViewProjects.Items.Refresh();
            }
            else {
                listViewProjects.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate { listViewProjects.Items.Refresh(); }));
            }
        }

        //
        //close
        private void ButtonExit_Click(object sender, RoutedEventArgs e) {
            // Shutting down the application also ends any open non-modal dialogs.
            Application.Current.Shutdown();
        }

        //
        //close X in windows border
        private void Window_Closed(object sender, EventArgs e) {
            Application.Current.Shutdown();
        }

        //
        //if batch still running, ask a second time
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // The prompt appears only while a batch is running, and only "No" cancels the close.
            if (batchProject.BatchModeIsRunning) {
                if (MessageBox.Show(LanguageManager.GetString("errCanNotExitWhileBatchRun"), LanguageManager.GetString("errCancel"), MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.No) {
                    e.Cancel = true;
                }
            }

            //save settings
            SettingsController.SetSetting(SettingsController.SettingName.WindowWidth, this.Width.ToString());
            SettingsController.SetSetting(SettingsController.SettingName.WindowHeight, this.Height.ToString());
        }

        //
        //about dialog
        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            AboutDialog ad = new AboutDialog();
            ad.ShowDialog();
        }

        //
        //auto check diff
        private void AutoDiff4All_Click(object sender, RoutedEventArgs e) {
            AutoDiff4AllToggle = !AutoDiff4AllToggle;
            batchProject.Command("SetSettingForAll(AutoDiff," + AutoDiff4AllToggle.ToString() + ")");
        }

        //
        //optimize machining path development
        private void OptiPath4All_Click(object sender, RoutedEventArgs e) {
            OptiPath4AllToggle = !OptiPath4AllToggle;
            batchProject.Command("SetSettingForAll(OptiPath," + OptiPath4AllToggle.ToString() + ")");
        }

        //
        //report creation
        private void Report4All_Click(object sender, RoutedEventArgs e) {
            Report4AllToggle = !Report4AllToggle;
            batchProject.Command("SetSettingForAll(Report," + Report4AllToggle.ToString() + ")");
        }

        //
        //input file creation
        private void IPFile4All_Click(object sender, RoutedEventArgs e) {
            IPFile4AllToggle = !IPFile4AllToggle;
            batchProject.Command("SetSettingForAll(IPFile," + IPFile4AllToggle.ToString() + ")");
        }

        //
        //review machining path in vericut
        private void Review4All_Click(object sender, RoutedEventArgs e) {
            Review4AllToggle = !Review4AllToggle;
            batchProject.Command("SetSettingForAll(Review," + Review4AllToggle.ToString() + ")");
        }

        //
        //drop file into window
        private void listViewProjects_Drop(object sender, DragEventArgs e) {
            // Repeated paths in one drop are handled once. The extension must match exactly,
            // ignoring case, and files with other extensions are ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
                List<String> doneFiles = new List<string>();
                foreach (String file in files) {
                    if (!doneFiles.Contains(file)) {
                        doneFiles.Add(file);
                        switch (Path.GetExtension(file).ToLower()) {
                            case ".vcproject":
                                batchProject.Command("AddVcProject(" + file + ")");
                                break;
                            case ".vcbatch":
                                batchProject.Command("Open(" + file + ")");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            BatchTool.GUI.SettingsDialog sd = new SettingsDialog();
            sd.ShowDialog();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // The settings dialog is modal, so the update check starts only after it closes.
            if (SettingsController.IsAnySettingInvalid())
            {
                SettingsDialog settings = new SettingsDialog();
                settings.ShowDialog();
            }
            checkUpdate();
        }

        private void HyperlinkCheckbox_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void ButtonStart_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the download page through ExternalApplication as a website.
            ExternalApplication.Run(ExternalApplication.FileType.Website, "http://www.downloads.example/BatchTool/");
        }

        /// <summary>
        /// DoWork runs on a worker thread and reduces every failure to false. RunWorkerCompleted
        /// only makes the update menu item visible and never hides it.
        /// </summary>
        private void checkUpdate() {
            //check batchtool version
            try {
                BackgroundWorker worker = new BackgroundWorker();
                worker.RunWorkerCompleted += (s, e) => {
                    try {
                        // The unboxing is guarded so an unexpected result leaves the menu item
                        // hidden.
                        if ((bool)e.Result)
                            menuItemUpdate.Visibility = System.Windows.Visibility.Visible;
                    }
                    catch { }
                };
                worker.DoWork += (s, e) => {
                    try {
                        System.Version remoteVersion;
                        using (var response = System.Net.WebRequest.Create("http://www.downloads.example/BatchTool/www/version.txt").GetResponse())
                        using (var reader = new StreamReader(response.GetResponseStream()))
                            remoteVersion = System.Version.Parse(reader.ReadToEnd());
                        System.Version localVersion = typeof(BatchProject).Assembly.GetName().Version;

                        if (remoteVersion > localVersion)
                            e.Result = true;
                        else
                            e.Result = false;
                    }
                    catch { e.Result = false; }
                };
                worker.RunWorkerAsync();
            }
            catch {}
        }
    }
}
