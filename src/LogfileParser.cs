using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;

namespace BatchTool
{
    public static class LogfileParser
    {
        #region GetErrorsInLogfile
        /// <summary>
        /// Checks the lines for the strings "/ Errors" and "/ Warnings",
        /// if the value of those error variables is bigger than 0 the
        /// method will return true.
        /// If nothing can be found it will return false
        /// </summary>
        /// <param name="logfilePath">Path to the Logfile</param>
        /// <returns></returns>
        public static bool GetErrorsInLogfile(string logfilePath)
        {
            if (File.Exists(logfilePath))
            {
                // The labels come from the active language dictionary, so they must match the
                // language the log is written in.
                string textForErrorsInLogfile = LanguageManager.GetString("VClogFileTextForErrors");
                string textForWarningsInLogfile = LanguageManager.GetString("VClogFileTextForWarnings");

                try
                {
                    string currentLine;
                    using (var file = new System.IO.StreamReader(logfilePath))
                    {
                        while ((currentLine = file.ReadLine()) != null)
                        {
                            // After removing the label, the rest of the line must parse as an integer.
                            // For example, with a label "Errors:", the line "Errors: 3" leaves " 3",
                            // which is 3.
                            if (currentLine.StartsWith(textForErrorsInLogfile))
                                if (Convert.ToInt32(currentLine.Replace(textForErrorsInLogfile, "")) > 0)
                                    return true;
                            if (currentLine.StartsWith(textForWarningsInLogfile))
                                if (Convert.ToInt32(currentLine.Replace(textForWarningsInLogfile, "")) > 0)
                                    return true;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // A parse failure shows the exception, and the method then returns false.
                    MessageBox.Show("Can not parse Logfile!\n" + exp.ToString());
                }
            }
            return false;
        }
        #endregion
    }
}
