using System;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;

namespace BatchTool
{
    /// <summary>
    /// Bindable enabled flag plus file path.
    /// </summary>
    public class VcProjectSetting : INotifyPropertyChanged
    {
        private bool isEnabled = false;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="VcProjectSetting"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        private string filePath;
        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        public string FilePath
        {
            get
            {
                return filePath;
            }

            set
            {
                filePath = value;
                OnPropertyChanged("FilePath");
            }
        }


        /// <summary>
        /// Gets a value indicating whether [file exists].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [file exists]; otherwise, <c>false</c>.
        /// </value>
        public bool FileExists
        {
            // Checked against the disk on each read and never announced through PropertyChanged,
            // so bound views show a new state only when they read it again.
            get
            {
                return File.Exists(FilePath);
            }
        }



        /// <summary>
        /// Deletes on a new foreground thread. The call returns before the file is gone, and the
        /// process waits for the thread on exit. A null or missing path does nothing. A failure is
        /// reported in a message box raised from that worker thread.
        /// </summary>
        public void DeleteFile()
        {
            Thread t = new Thread(() =>
                {
                    try
                    {
                        if (FileExists) File.Delete(FilePath);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(LanguageManager.GetString("errFileLocked")+ "\n"+ex.ToString());
                    }
                    return;
                });
            t.Start();
        }


        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName">Name of the property being updated.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }



    }


}
