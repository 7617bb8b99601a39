using CGTLib;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace BatchTool
{
    public partial class VcProject : BaseViewModel
    {
        #region enum
        /// <summary>
        /// The states a queued project moves through. The Status setter also decides from them
        /// whether the project may still be started.
        /// </summary>
        public enum StatusType
        {
            Ready,
            Running,
            Complete,
            Error
        }
        #endregion

        #region private fields
        private StatusType _status = StatusType.Ready;
        #endregion

        #region public fields
        public BatchProject _batchProject;
        #endregion

        #region properties
        public StatusType Status
        {
            get { return _status; }
            set
            {
                // Error clears SimulationSetting.IsEnabled, so runBatch returns at once. Every
                // other state sets it again, so a Reset, which sets Ready, re-arms the project.
                // SimulationSetting must already exist here.
                switch (value)
                {
                    case StatusType.Ready:
                    case StatusType.Running:
                    case StatusType.Complete:
                        this.SimulationSetting.IsEnabled = true;
                        break;
                    case StatusType.Error:
                        this.SimulationSetting.IsEnabled = false;
                        break;
                }                
                
                // The field is written only after IsEnabled has been adjusted, so Status listeners
                // see a matching setting.
                _status = value;

                OnPropertyChanged("Status");
                OnPropertyChanged("StatusText");
            }
        }
        /// returns a text for the current status of the VcProject
        /// <returns>String</returns>
        public string StatusText
        {
            get
            {
                var retVal = "";

                // Complete and Error read the simulation log on every get. A finished run shows
                // "with errors" whenever the log counts errors or warnings above zero.
                switch (Status)
                {
                    case StatusType.Ready:
                        retVal = LanguageManager.GetString("mmStatusTextReady");
                        break;
                    case StatusType.Complete:
                        if (LogfileParser.GetErrorsInLogfile(SimulationSetting.FilePath))
                            retVal = LanguageManager.GetString("mmStatusTextCompleteWithErrors");
                        else
                            retVal = LanguageManager.GetString("mmStatusTextCompleteWithoutErrors");
                        break;
                    case StatusType.Error:
                        if (LogfileParser.GetErrorsInLogfile(SimulationSetting.FilePath))
                            retVal = LanguageManager.GetString("mmStatusTextCompleteWithErrors");
                        else
                            retVal = LanguageManager.GetString("mmStatusTextError");
                        break;
                    case StatusType.Running:
                        retVal = LanguageManager.GetString("mmStatusTextRunning");
                        break;
                }

                return retVal;
            }
        }
        #endregion

        #region Changed Handlers
        /// <summary>
        /// Starts with an empty delegate, so Removed can be raised without a null check.
        /// </summary>
        public event EventHandler Removed = delegate { };
        private void OnRemoved()
        {
            Removed(this, EventArgs.Empty);
        }

        #region Notify Changed Properties - INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #endregion

        #region Settings properties
        public VcProjectSetting SimulationSetting { get; set; }

        public VcProjectSetting AutoDiffSetting { get; set; }

        public VcProjectSetting OptiPathSetting { get; set; }

        public VcProjectSetting ReportSetting { get; set; }

        public VcProjectSetting IpSetting { get; set; }

        public VcProjectSetting ReviewSetting { get; set; }

        public VcProjectSetting AdditionalParametersSetting { get; set; }

        public VcProjectSetting UseAdditionalParametersFromBatchProject { get; set; }
        #endregion

        #region others
        public XmlFile VcProjectFile { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// The default constructor
        /// The status is set to <code>ready</code>
        /// </summary>
        /// <param name="projectFilepath">The path of the VcProject file</param>
        /// <param name="batchProject"></param>
        public VcProject(string projectFilepath, BatchProject batchProject)
        {
            // Kept for its AdditionalParameters, which can take precedence over this project's
            // own.
            _batchProject = batchProject;

            VcProjectFile = new XmlFile(projectFilepath, true);

            // For an unsupported version a message is shown and the constructor returns before
            // initializeSettings, so every setting property stays null.
            if (VCProjectEditor.IsVersionSupported(VcProjectFile) == false)
            {
                System.Windows.MessageBox.Show(
                    LanguageManager.GetString("errWrongVcProjectVersion")
                    + VcProjectFile.AlvoNixDocument.Element("VcProject").Attribute("Version").Value);
                return;
            }

            // Must run before Status is assigned, because the Status setter writes
            // SimulationSetting.IsEnabled.
            initializeSettings();

            Status = StatusType.Ready;
        }
        #endregion

        

        #region initializeSettings
        /// <summary>
        /// This method initialized the settings depending on the VcProject settings 
        /// 
        /// </summary>
        private void initializeSettings()
        {

            SimulationSetting= new VcProjectSetting();
            AutoDiffSetting = new VcProjectSetting();
            OptiPathSetting = new VcProjectSetting();
            ReportSetting = new VcProjectSetting();
            IpSetting = new VcProjectSetting();
            ReviewSetting = new VcProjectSetting();
            AdditionalParametersSetting = new VcProjectSetting();
            UseAdditionalParametersFromBatchProject = new VcProjectSetting();

            // All output paths share this prefix. For example, a prefix of C:\jobs\part gives
            // C:\jobs\part-report.log. REPORT_TYPE below picks the report extension: "0" gives
            // pdf, "1" gives html, and any other value gives txt.
            var fileNameAndPathWithPrefix = VcProjectFile.GetFileNameAndPathWithoutExtension;

            // init settings
            SimulationSetting.FilePath = fileNameAndPathWithPrefix + "-report.log";
            AutoDiffSetting.FilePath = fileNameAndPathWithPrefix + "-autodiff.log";
            OptiPathSetting.FilePath = fileNameAndPathWithPrefix + "-optipath.log";
            // This is only a first guess. After a run, getIpFilePath replaces it with the file
            // actually found in the folder.
            IpSetting.FilePath = fileNameAndPathWithPrefix + "-batch_ip-.ip";
            // check if IP is activated in VcProject
            IpSetting.IsEnabled = VCProjectEditor.IsIpfileEnabled(VcProjectFile);
            ReviewSetting.FilePath = fileNameAndPathWithPrefix + "-review.vcreview";
            
            // get report type
            if (SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE) == "0")
                // set report path - PDF
                ReportSetting.FilePath = fileNameAndPathWithPrefix + "-report.pdf";
            else if (SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE) == "1")
                // set report path - HTML
                ReportSetting.FilePath = fileNameAndPathWithPrefix + "-report.html";
            else
                // set report path - TXT
                ReportSetting.FilePath = fileNameAndPathWithPrefix + "-report.txt";
        }
        #endregion

        /// <summary>
        /// Searches for the ip file corresponding to the vcproject ( searches for missing
        /// trailing zeros and inserted number between )
        /// </summary>
        /// <returns>string</returns>
        private string getIpFilePath
        {
            // Returns the first file in the project folder whose name starts with the project name
            // and "-batch_ip-" and contains ".ip". Text may therefore appear before the extension,
            // as in part-batch_ip-3.ip. If several files match, whichever GetFiles lists first wins.
            get
            {
                var directory = new DirectoryInfo(VcProjectFile.GetDirectoryName);
                FileInfo[] files = directory.GetFiles();
                foreach (FileInfo file in files)
                {
                    if (file.Name.StartsWith(VcProjectFile.GetFileNameWithoutExtension.Normalize() + "-batch_ip-") && file.Name.Contains(".ip"))
                    {
                        return file.FullName;
                    }
                }
                // With no match, it falls back to the same name that initializeSettings assigned.
                return VcProjectFile.GetFileNameAndPathWithoutExtension + "-batch_ip-.ip";
            }
           
        }

        #region UiCommands
        /// <summary>
        /// [UiCommand] makes CommandAdapterFactory expose this method as an ICommand of the same
        /// name. The command parameter from the view arrives as para, and unknown values do
        /// nothing.
        /// </summary>
        [UiCommand]
        public void VcProjectCommand(string para)
        {
            switch (para)
            {
                case "RemoveMe":
                    removeMe();
                    break;
                // Deletes the previous outputs first. Ready then re-enables the simulation
                // setting, so the project can run again.
                case "Reset":
                    resetLogfiles();
                    Status = StatusType.Ready;
                    break;
                case "StartBatchProcess":
                    runBatch();
                    break;
                case "StopBatchProcess":
                    killBatchProcess();
                    break;
                case "OpenVcProject":
                    ExternalApplication.Run(ExternalApplication.FileType.VcProject, VcProjectFile.GetFileNameAndPath);
                    break;
                case "OpenAutoDiffLog":
                    ExternalApplication.Run(ExternalApplication.FileType.AutoDiffLog, AutoDiffSetting.FilePath);
                    break;
                case "OpenIPFile":
                    // The IP path is looked up anew because the run may have written it under a
                    // name with inserted text.
                    ExternalApplication.Run(ExternalApplication.FileType.IPFile, getIpFilePath);
                    break;
                case "OpenReview":
                    ExternalApplication.Run(ExternalApplication.FileType.Review, ReviewSetting.FilePath);
                    break;
                case "OpenReport":
                    ExternalApplication.Run(ExternalApplication.FileType.Report, ReportSetting.FilePath);
                    break;
                case "OpenLogFile":
                    ExternalApplication.Run(ExternalApplication.FileType.VericutLog, SimulationSetting.FilePath);
                    break;
                case "OpenFolder":
                    ExternalApplication.Run(ExternalApplication.FileType.Directory, VcProjectFile.GetDirectoryName);
                    break;
                case "OpenAdditionalParameters":
                    GUI.AdditionalParameters optParam = new GUI.AdditionalParameters(this);
                    optParam.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// Removes the VCProject from the batchtool project
        /// </summary>
        private void removeMe()
        {
            OnRemoved();
        }
        /// <summary>
        /// Removes all logfiles
        /// returns void
        /// </summary>
        private void resetLogfiles()
        {
            SimulationSetting.DeleteFile();
            AutoDiffSetting.DeleteFile();
            OptiPathSetting.DeleteFile();
            ReportSetting.DeleteFile();
            IpSetting.DeleteFile();
            ReviewSetting.DeleteFile();
        }

        /// <summary>
        /// The actual method for starting batch process
        /// Starts the VcProject with all the desired batch parameter
        /// and waits for the process to close.
        /// After that it checks the simulation logfile for errors.
        /// if errors are found it will set the VcProject state to "Error"
        /// </summary>
        /// <returns>void</returns>
        private void runBatch()
        {
            // False after an Error status and after every finished run, so a project runs at most
            // once until it is reset.
            if (SimulationSetting.IsEnabled == false)
                return;

            // A project that is open in the simulation software is not started and is marked as
            // Error.
            if (ExternalApplication.IsProjectOpenInVericut(VcProjectFile.GetFileNameAndPath))
            {
                Status = StatusType.Error;
                return;
            }

            // buildBatchCommandline also passes the IP, optimisation and start/stop options to
            // VCProjectEditor. It runs before the file checks, so this happens even when a file is
            // missing.
            string filepath, appToRun, argsPre, argsAfter;

            // build batch commandline
            buildBatchCommandline(out filepath, out appToRun, out argsPre, out argsAfter);


            // Both the project file and the executable must exist. If either is missing, the
            // status becomes Error and the missing path is shown.
            if (System.IO.File.Exists(filepath))
            {
                if (System.IO.File.Exists(appToRun))
                {
                    // Running is set before the old outputs are deleted. Any exception while
                    // deleting, starting or waiting lands in the catch, shows its message and ends
                    // as Error.
                    try
                    {
                        // change status
                        Status = StatusType.Running;

                        // remove old logfiles
                        resetLogfiles();

                        Console.WriteLine("--------------------------------------------------------");
                        Console.WriteLine("Start Simulation ...");

                        // start time
                        var stopWatch = new Stopwatch();
                        stopWatch.Start();

                        // Run batch
                        var process = ExternalApplication.Run(filepath, appToRun, argsPre, argsAfter,
                                                                VcProjectFile.GetDirectoryName, true);

                        //Start process
                        process.Start();

                        // Holds the calling thread, polling every 2 s, until the batch process
                        // exits. The pid is only written to the console.
                        while (process.HasExited == false)
                        {
                            // wait until process has finished
                            int pid = ExternalApplication.GetBatchProcessPid(filepath, SimulationSetting.FilePath);

                            System.Console.WriteLine("Running: " + pid);

                            System.Threading.Thread.Sleep(2000); // sleep for a while to avoid ultra busy waiting
                        }

                        // Stop simulation time
                        stopWatch.Stop();

                        // The inner loop always breaks on its first pass and only chooses the
                        // outcome. If Status is no longer Running, for example because
                        // killBatchProcess set Error meanwhile, the run ends as Error.
                        if (process.HasExited)
                        {
                            while (true)
                            {
                                if (Status == StatusType.Running)
                                {
                                    // The IP path is refreshed to the file the run actually
                                    // produced before Complete is announced.
                                    IpSetting.FilePath = getIpFilePath;

                                    // Complete is set first and stays if the log is clean. Any
                                    // error or warning count above zero turns it into Error.
                                    Status = StatusType.Complete;

                                    //Search errors
                                    if (LogfileParser.GetErrorsInLogfile(SimulationSetting.FilePath))
                                    {
                                        Status = StatusType.Error;
                                        break;
                                    }
                                    break;
                                }
                                else
                                {
                                    LogfileParser.GetErrorsInLogfile(SimulationSetting.FilePath);
                                    Status = StatusType.Error;
                                    break;
                                }
                            }
                        }

                        process.Dispose();

                        // disable if complete
                        SimulationSetting.IsEnabled = false;
                    }
                    catch (Exception exp)
                    {
                        System.Windows.MessageBox.Show(exp.Message);
                        Status = StatusType.Error;
                    }
                }
                else
                {
                    Status = StatusType.Error;
                    System.Windows.MessageBox.Show("File not found:\n" + appToRun);
                }
            }
            else
            {
                Status = StatusType.Error;
                System.Windows.MessageBox.Show("File not found:\n" + filepath);
            }

        }

        /// <summary>
        /// Try to get the Value of provided additional parameter from Settings or - if possible - VcProjectSetting
        /// </summary>
        /// <param name="parameter">Name of Additional Parameter</param>
        /// <param name="defaultValue">Default value, if the parameter is not specified</param>
        /// <returns>Value of additional Parameter</returns>
        private string tryGetAdditionalParameterValue(string parameter, string defaultValue)
        {
            // Additional parameters apply only when the global switch reads exactly "True" and
            // this project enables them. Shared batch-project values are searched before this
            // project's own, and the first exact name match wins.
            if (SettingsController.GetSetting(SettingsController.SettingName.AdditionalParametersActive) == "True" && AdditionalParametersSetting.IsEnabled)
            {
                if (UseAdditionalParametersFromBatchProject.IsEnabled)
                    foreach (var additionalParameter in _batchProject.AdditionalParameters)
                        if (additionalParameter.Parameter == parameter)
                            return additionalParameter.Value;

                // Return value of additional parameter if its defined in this VcProject
                foreach (var additionalParameter in AdditionalParameters)
                    if (additionalParameter.Parameter == parameter)
                        return additionalParameter.Value;
            }

            // additional parameter is not defined
            return defaultValue;
        }
        /// <summary>
        /// argsPre ends with an opening quote after vcProject=, and argsAfter begins by closing it.
        /// They only form one quoted argument when the project path is placed between them.
        /// </summary>
        private void buildBatchCommandline(out string filePath, out string appToRun, out string argsPre, out string argsAfter)
        {
            filePath = VcProjectFile.GetFileNameAndPath;

            // An additional parameter named %BT_VERICUT_PATH% overrides the configured executable
            // path.
            appToRun = tryGetAdditionalParameterValue("%BT_VERICUT_PATH%", SettingsController.GetSetting(SettingsController.SettingName.VERICUT_PATH));

            argsPre = " " + ExternalApplication.GetBatchCommand() + " \"vcProject=";

            argsAfter = "\" ";

            // Logfilename
            argsAfter = argsAfter + " \"LGFILNAM=" + SimulationSetting.FilePath + "\"";

            // Autodiff
            if (AutoDiffSetting.IsEnabled)
            {
                argsAfter = argsAfter + " \"auto-diff=" + AutoDiffSetting.FilePath + "\"";
            }

            // Report
            if (ReportSetting.IsEnabled)
            {
                // The extension is reapplied from the current REPORT_TYPE, so a change made after
                // loading still takes effect. For example, ChangeExtension on
                // C:\jobs\part-report.pdf with html gives C:\jobs\part-report.html.
                if (SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE) == "0")
                    ReportSetting.FilePath = Path.ChangeExtension(ReportSetting.FilePath, "pdf");
                else if (SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE) == "1")
                    ReportSetting.FilePath = Path.ChangeExtension(ReportSetting.FilePath, "html");
                else
                    ReportSetting.FilePath = Path.ChangeExtension(ReportSetting.FilePath, "txt");

                argsAfter = argsAfter + " \"report=" + ReportSetting.FilePath + "\"";
            }

            // OptiPath
            if (OptiPathSetting.IsEnabled)
            {
                argsAfter = argsAfter + " \"optimize\"";

                VCProjectEditor.SetOptiPathFileSuffix(VcProjectFile);
            }

            // IP
            if (IpSetting.IsEnabled)
            {
                // With IP on, the same path goes on the command line and to VCProjectEditor. With
                // IP off, the editor gets false and an empty path.
                argsAfter = argsAfter + " \"ip=" + IpSetting.FilePath + "\"";

                VCProjectEditor.SetIpfileOptions(VcProjectFile, true, IpSetting.FilePath);
            }
            else
            {
                VCProjectEditor.SetIpfileOptions(VcProjectFile, false, "");
            }

            // Start, stop and breakpoint options are removed, so the batch run doesn't halt
            VCProjectEditor.RemoveStartStopOptions(VcProjectFile);

            // Review
            if (ReviewSetting.IsEnabled)
            {
                argsAfter = argsAfter + " \"save_vcreview=" + ReviewSetting.FilePath + "\"";
            }

            // AdditionalConfiguration
            if (SettingsController.GetSetting(SettingsController.SettingName.AdditionalParametersActive) == "True" && AdditionalParametersSetting.IsEnabled)
            {
                // Shared parameters are emitted before the project's own, and both sets are added,
                // except %BT_VERICUT_PATH%, which only overrides the executable path. An empty value
                // gives a bare quoted flag; otherwise the argument is "name=value".
                if (UseAdditionalParametersFromBatchProject.IsEnabled)
                {
                    foreach (var parameter in _batchProject.AdditionalParameters)
                    {
                        if (parameter.Parameter == "%BT_VERICUT_PATH%")
                            continue;
                        if (string.IsNullOrEmpty(parameter.Value))
                        {
                            argsAfter = argsAfter + " \"" + parameter.Parameter + "\"";
                        }
                        else
                        {
                            argsAfter = argsAfter + " \"" + parameter.Parameter + "=" + parameter.Value + "\"";
                        }
                    }
                }

                foreach (var parameter in AdditionalParameters)
                {
                    if (parameter.Parameter == "%BT_VERICUT_PATH%")
                        continue;
                    if (string.IsNullOrEmpty(parameter.Value))
                    {
                        argsAfter = argsAfter + " \"" + parameter.Parameter + "\"";
                    }
                    else
                    {
                        argsAfter = argsAfter + " \"" + parameter.Parameter + "=" + parameter.Value + "\"";
                    }
                }
            }
        }

        /// <summary>
        /// Kill the wcutproc.exe Process which has the VcProject as argument
        /// "filePath"
        /// </summary>
        /// <returns></returns>
        private void killBatchProcess()
        {
            // Finds the process by project path and log path. A result of -1 means none was found.
            int pid = ExternalApplication.GetBatchProcessPid(VcProjectFile.GetFileNameAndPath, SimulationSetting.FilePath);

            if (pid.Equals(-1))
                System.Windows.MessageBox.Show(LanguageManager.GetString("errCanNotFindProcess"));
            else
            {
                try
                {
                    Process.GetProcessById(pid).Kill();

                    // Wait 500 ms a little bit time for the batch process to release the VcProject file
                    //!if the file is still used by the batch process no error logfiles can be created
                    System.Threading.Thread.Sleep(500);
                }
                catch
                {
                    System.Windows.MessageBox.Show(LanguageManager.GetString("errCanNotFindProcess"));
                }
            }

            // Error is set even when no process was found or Kill failed. This also stops
            // runBatch's wait from ending as Complete.
            Status = StatusType.Error;
        }
        #endregion
    }
}
