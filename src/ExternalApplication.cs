using System;
using System.Diagnostics;
using System.IO;
using System.Management;

namespace BatchTool
{
    /// <summary>
    /// Starts the programs that open the project's files, and finds the simulator's processes.
    /// </summary>
    public static class ExternalApplication
    {
        #region enum
        public enum FileType
        {
            VcProject,
            AutoDiffLog,
            IPFile,
            Review,
            Report,
            VericutLog,
            Directory,
            Website
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the file with the program its type needs: VERICUT for projects, IP files and
        /// reviews, the PDF program or web browser of the settings for reports and websites unless
        /// the default browser is used, and the system's default program for everything else.
        /// A file or folder that doesn't exist is reported and not opened.
        /// </summary>
        /// <param name="fileType">The type of the file.</param>
        /// <param name="path">The path of the file, the folder or the website.</param>
        public static void Run(FileType fileType, string path)
        {
            if (fileType != FileType.Website && !File.Exists(path) && !Directory.Exists(path))
            {
                System.Windows.MessageBox.Show("File not found:\n" + path);
                return;
            }

            bool useDefaultBrowser = SettingsController.GetSetting(SettingsController.SettingName.UseDefaultBrowser) == "True";
            string quotedPath = "\"" + path + "\"";
            switch (fileType)
            {
                case FileType.VcProject:
                case FileType.IPFile:
                case FileType.Review:
                    start(SettingsController.GetSetting(SettingsController.SettingName.VERICUT_PATH), quotedPath);
                    break;
                case FileType.Report:
                    if (useDefaultBrowser)
                        start(path, "");
                    else if (Path.GetExtension(path).ToLower() == ".pdf")
                        start(SettingsController.GetSetting(SettingsController.SettingName.PDF_PATH), quotedPath);
                    else
                        start(SettingsController.GetSetting(SettingsController.SettingName.BROWSER_PATH), quotedPath);
                    break;
                case FileType.Website:
                    if (useDefaultBrowser)
                        start(path, "");
                    else
                        start(SettingsController.GetSetting(SettingsController.SettingName.BROWSER_PATH), quotedPath);
                    break;
                default:
                    start(path, "");
                    break;
            }
        }

        /// <summary>
        /// Returns a process, not yet started, that runs appToRun with the arguments
        /// argsPre + filePath + argsAfter in the working directory, without a window when hidden.
        /// </summary>
        public static Process Run(string filePath, string appToRun, string argsPre, string argsAfter, string workingDirectory, bool hidden)
        {
            var process = new Process();
            process.StartInfo = new ProcessStartInfo(appToRun, argsPre + filePath + argsAfter)
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                CreateNoWindow = hidden
            };
            return process;
        }

        /// <summary>
        /// The argument that puts VERICUT in batch mode.
        /// </summary>
        public static string GetBatchCommand()
        {
            return "batch";
        }

        /// <summary>
        /// Returns the id of the running process whose command line holds both the project and the
        /// logfile path, or -1 when there is none.
        /// </summary>
        public static int GetBatchProcessPid(string vcProjectPath, string logFilePath)
        {
            return findProcess(vcProjectPath, logFilePath);
        }

        /// <summary>
        /// Determines whether a process other than this program has the project on its command line.
        /// </summary>
        public static bool IsProjectOpenInVericut(string vcProjectPath)
        {
            return findProcess(vcProjectPath) != -1;
        }

        /// <summary>
        /// Returns the id of the first process other than this program whose command line holds
        /// all the given texts, or -1.
        /// </summary>
        private static int findProcess(params string[] texts)
        {
            int ownId = Process.GetCurrentProcess().Id;
            using (var searcher = new ManagementObjectSearcher("SELECT ProcessId, CommandLine FROM Win32_Process"))
            {
                foreach (ManagementObject process in searcher.Get())
                {
                    string commandLine = process["CommandLine"] as string;
                    int id = Convert.ToInt32(process["ProcessId"]);
                    if (commandLine != null && id != ownId && Array.TrueForAll(texts, commandLine.Contains))
                        return id;
                }
            }
            return -1;
        }

        /// <summary>
        /// Starts the program with the arguments; a failure is shown.
        /// </summary>
        private static void start(string fileName, string arguments)
        {
            try
            {
                Process.Start(fileName, arguments);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
