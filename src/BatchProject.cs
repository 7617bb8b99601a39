using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BatchTool
{
    /// <summary>
    /// The batch project: the list of VcProjects the main window shows, run one after another.
    /// </summary>
    public class BatchProject : BaseViewModel, IList<VcProject>
    {
        #region private fields
        private readonly List<VcProject> _vcProjects = new List<VcProject>();
        private bool _batchModeIsRunning;
        private bool _simulationsStarted;
        private volatile bool _stopRequested;
        private volatile VcProject _runningProject;
        #endregion

        #region Changed Handlers
        /// <summary>
        /// Raised whenever the list or the status of one of its projects changes, also from the
        /// batch run's thread.
        /// </summary>
        public event EventHandler ListChanged;

        private void OnListChanged()
        {
            if (ListChanged != null)
                ListChanged(this, EventArgs.Empty);
        }
        #endregion

        #region properties
        public bool BatchModeIsRunning
        {
            get { return _batchModeIsRunning; }
            private set
            {
                _batchModeIsRunning = value;
                OnPropertyChanged("BatchModeIsRunning");
            }
        }

        public bool SimulationsStarted
        {
            get { return _simulationsStarted; }
            private set
            {
                _simulationsStarted = value;
                OnPropertyChanged("SimulationsStarted");
            }
        }

        /// <summary>
        /// True while a project of the list still waits for its simulation.
        /// </summary>
        public bool SomethingToSimulate
        {
            get { return _vcProjects.Any(vcProject => vcProject.SimulationSetting.IsEnabled); }
        }
        #endregion

        #region UiCommands
        /// <summary>
        /// Runs a command given as its name, or as its name with the arguments in parentheses,
        /// for example "AddVcProject(C:\jobs\part.vcproject)" or "SetSettingForAll(Report,True)".
        /// </summary>
        [UiCommand]
        public void Command(string command)
        {
            string name = command;
            string arguments = "";
            int argumentsStart = command.IndexOf('(');
            if (argumentsStart >= 0)
            {
                name = command.Substring(0, argumentsStart);
                arguments = command.Substring(argumentsStart + 1, command.LastIndexOf(')') - argumentsStart - 1);
            }

            switch (name)
            {
                case "Open":
                    open(arguments);
                    break;
                case "AddVcProject":
                    addVcProject(arguments);
                    break;
                case "StartBatchProcess":
                    startBatchProcess();
                    break;
                case "StopBatchProcess":
                    stopBatchProcess();
                    break;
                case "SetSettingForAll":
                    string[] nameAndValue = arguments.Split(',');
                    setSettingForAll(nameAndValue[0], nameAndValue[1] == "True");
                    break;
            }
        }

        /// <summary>
        /// Replaces the list by the projects of a .vcbatch file: one project path a line, relative
        /// to the file's folder, blank lines skipped.
        /// </summary>
        private void open(string batchFilePath)
        {
            try
            {
                string[] lines = File.ReadAllLines(batchFilePath);
                Clear();
                foreach (string line in lines.Where(line => line.Trim() != ""))
                {
                    addVcProject(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(batchFilePath)), line.Trim()));
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds a project of a supported version to the list.
        /// </summary>
        private void addVcProject(string vcProjectPath)
        {
            try
            {
                var vcProject = new VcProject(vcProjectPath, this);
                // An unsupported version has shown its message and has no settings.
                if (vcProject.SimulationSetting == null)
                    return;

                vcProject.Removed += (s, e) => Remove(vcProject);
                // A new Status also announces StatusText, so only Status refreshes the list.
                vcProject.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Status")
                        OnListChanged();
                };
                Add(vcProject);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the projects one after another on a worker thread, unless a batch runs already.
        /// </summary>
        private void startBatchProcess()
        {
            if (BatchModeIsRunning)
                return;

            _stopRequested = false;
            BatchModeIsRunning = true;
            SimulationsStarted = true;
            new Thread(() =>
            {
                for (int index = 0; index < _vcProjects.Count && !_stopRequested; index++)
                {
                    VcProject vcProject = _vcProjects[index];
                    // A project that has run already, or has failed, is skipped by runBatch.
                    bool runs = vcProject.SimulationSetting.IsEnabled;
                    _runningProject = vcProject;
                    try
                    {
                        vcProject.VcProjectCommand("StartBatchProcess");
                        if (runs && SettingsController.GetSetting(SettingsController.SettingName.OpenVericutAfterSimulation) == "True")
                            vcProject.VcProjectCommand("OpenVcProject");
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message);
                    }
                }
                _runningProject = null;
                BatchModeIsRunning = false;
                OnPropertyChanged("SimulationsStarted");
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Starts no further project and stops the running one.
        /// </summary>
        private void stopBatchProcess()
        {
            _stopRequested = true;
            VcProject runningProject = _runningProject;
            if (runningProject != null)
                runningProject.VcProjectCommand("StopBatchProcess");
        }

        /// <summary>
        /// Switches one setting of every project on or off.
        /// </summary>
        private void setSettingForAll(string settingName, bool isEnabled)
        {
            foreach (VcProject vcProject in _vcProjects)
            {
                switch (settingName)
                {
                    case "AutoDiff":
                        vcProject.AutoDiffSetting.IsEnabled = isEnabled;
                        break;
                    case "OptiPath":
                        vcProject.OptiPathSetting.IsEnabled = isEnabled;
                        break;
                    case "Report":
                        vcProject.ReportSetting.IsEnabled = isEnabled;
                        break;
                    case "IPFile":
                        vcProject.IpSetting.IsEnabled = isEnabled;
                        break;
                    case "Review":
                        vcProject.ReviewSetting.IsEnabled = isEnabled;
                        break;
                }
            }
            OnListChanged();
        }
        #endregion

        #region IList<VcProject>
        public VcProject this[int index]
        {
            get { return _vcProjects[index]; }
            set
            {
                _vcProjects[index] = value;
                OnListChanged();
            }
        }

        public int Count
        {
            get { return _vcProjects.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(VcProject item)
        {
            _vcProjects.Add(item);
            OnListChanged();
        }

        public void Clear()
        {
            _vcProjects.Clear();
            OnListChanged();
        }

        public bool Contains(VcProject item)
        {
            return _vcProjects.Contains(item);
        }

        public void CopyTo(VcProject[] array, int arrayIndex)
        {
            _vcProjects.CopyTo(array, arrayIndex);
        }

        public IEnumerator<VcProject> GetEnumerator()
        {
            return _vcProjects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(VcProject item)
        {
            return _vcProjects.IndexOf(item);
        }

        public void Insert(int index, VcProject item)
        {
            _vcProjects.Insert(index, item);
            OnListChanged();
        }

        public bool Remove(VcProject item)
        {
            bool removed = _vcProjects.Remove(item);
            OnListChanged();
            return removed;
        }

        public void RemoveAt(int index)
        {
            _vcProjects.RemoveAt(index);
            OnListChanged();
        }
        #endregion
    }
}
