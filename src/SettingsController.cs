/*
 * Maps each SettingName to a string property of the persisted application settings and reads and
 * writes them through one switch each. It also checks whether values are usable. File settings
 * must name an existing file, and the others are accepted as they are. Every write is saved at
 * once and then announced through SettingChanged, so listeners can re-read the value.
 */
using System;
using System.IO;
using System.Windows;


namespace BatchTool
{
    public static class SettingsController
    {

        /// <summary>
        /// The member names match the settings properties they map to. A new member needs a case in
        /// both GetSetting and SetSetting, and a rule in IsSettingValid.
        /// </summary>
        public enum SettingName
        {
            VERICUT_PATH,
            PDF_PATH,
            BROWSER_PATH,
            REPORT_TYPE,
            WindowWidth,
            WindowHeight,
            UseDefaultBrowser,
            AdditionalParametersActive,
            UseCPE,
            OpenVericutAfterSimulation

        };


        /// <summary>
        /// Runs every check instead of stopping at the first failure, and returns true if any one
        /// fails.
        /// </summary>
        public static bool IsAnySettingInvalid()
        {
            bool settingIsInvalid = false;

            if (!IsSettingValid(SettingName.VERICUT_PATH))
            {
                settingIsInvalid = true;
            }

            // IsSettingValid accepts this setting whatever its value, so this check cannot fail.
            if (!IsSettingValid(SettingName.AdditionalParametersActive))
            {
                settingIsInvalid = true;
            }


            // Compares against the exact string "False". The empty default or "false" does not
            // match, so then the PDF and browser paths go unchecked.
            if (GetSetting(SettingName.UseDefaultBrowser) == "False")
            {
                if (!IsSettingValid(SettingName.PDF_PATH))
                {
                    settingIsInvalid = true;
                }

                if (!IsSettingValid(SettingName.BROWSER_PATH))
                {
                    settingIsInvalid = true;
                }
            }

            return settingIsInvalid;
        }


        /// <summary>
        /// optionalValueToTest lets a caller check a candidate path before storing it. It is used
        /// only for the three file settings, and an empty string means the stored value is tested.
        /// </summary>
        public static bool IsSettingValid(SettingName setting, string optionalValueToTest = "")
        {
            bool settingIsValid = false;
            bool settingIsAFile = false;
            if (setting == SettingName.VERICUT_PATH) { settingIsAFile = true; }
            if (setting == SettingName.PDF_PATH) { settingIsAFile = true; }
            if (setting == SettingName.BROWSER_PATH) { settingIsAFile = true; }

            string valueToTest;
            if (settingIsAFile && optionalValueToTest != "") valueToTest = optionalValueToTest;
            else valueToTest = GetSetting(setting);

            // Path settings are valid only when File.Exists finds the file. A missing file, an
            // empty path or a directory path gives false.
            if (settingIsAFile) settingIsValid = File.Exists(valueToTest);
            // UseCPE matches none of these branches, so it reports false.
            if (setting == SettingName.REPORT_TYPE) settingIsValid = true;

            if (setting == SettingName.WindowHeight) settingIsValid = true;
            if (setting == SettingName.WindowWidth) settingIsValid = true;
            if (setting == SettingName.UseDefaultBrowser) settingIsValid = true;
            if (setting == SettingName.AdditionalParametersActive) settingIsValid = true;
            if (setting == SettingName.OpenVericutAfterSimulation) settingIsValid = true;

            return settingIsValid;
        }


        /// <summary>
        /// Always returns a non-null string. A missing stored value comes back as "".
        /// </summary>
        public static string GetSetting(SettingName setting)
        {
            string newValue = "";
            switch (setting)
            {
                case SettingName.VERICUT_PATH:
                    newValue = BatchTool.Properties.Settings.Default.VERICUT_PATH;
                    break;

                case SettingName.PDF_PATH:
                    newValue = BatchTool.Properties.Settings.Default.PDF_PATH;
                    break;

                case SettingName.BROWSER_PATH:
                    newValue = BatchTool.Properties.Settings.Default.BROWSER_PATH;
                    break;

                case SettingName.REPORT_TYPE:
                    try
                    {
                        // Round-tripping through int normalises the stored text, so " 02" gives
                        // "2". Text that is not a number throws and becomes "0".
                        newValue = Convert.ToInt32(BatchTool.Properties.Settings.Default.REPORT_TYPE).ToString();
                    }
                    catch
                    {
                        newValue = "0";
                    }
                    break;


                case SettingName.WindowWidth:
                    {
                        newValue = BatchTool.Properties.Settings.Default.WindowWidth;
                    }
                    break;

                case SettingName.WindowHeight:
                    {
                        newValue = BatchTool.Properties.Settings.Default.WindowHeight;
                    }
                    break;

                case SettingName.UseDefaultBrowser:
                    {
                        newValue = BatchTool.Properties.Settings.Default.UseDefaultBrowser;
                    }
                    break;



                case SettingName.AdditionalParametersActive:
                    {
                        newValue = BatchTool.Properties.Settings.Default.AdditionalParametersActive;
                    }
                    break;

                case SettingName.UseCPE:
                    {
                        newValue = BatchTool.Properties.Settings.Default.UseCPE;
                    }
                    break;

                case SettingName.OpenVericutAfterSimulation:
                    {
                        newValue = BatchTool.Properties.Settings.Default.OpenVericutAfterSimulation;
                    }
                    break;
            }

            // Settings never written can read as null. Callers compare the result with strings, so
            // null is mapped to "".
            if (newValue == null) newValue = "";
            return newValue;
        }


        /// <summary>
        /// Event
        /// </summary>
        public static event EventHandler SettingChanged;


        /// <summary>
        /// Stores the raw string without validation. REPORT_TYPE is normalised only when it is read
        /// back.
        /// </summary>
        public static void SetSetting(SettingName setting, string newValue)
        {
            switch (setting)
            {
                case SettingName.VERICUT_PATH:
                    BatchTool.Properties.Settings.Default.VERICUT_PATH = newValue;
                    break;

                case SettingName.PDF_PATH:
                    BatchTool.Properties.Settings.Default.PDF_PATH = newValue;
                    break;

                case SettingName.BROWSER_PATH:
                    BatchTool.Properties.Settings.Default.BROWSER_PATH = newValue;
                    break;


                case SettingName.REPORT_TYPE:
                    BatchTool.Properties.Settings.Default.REPORT_TYPE = newValue;
                    break;


                case SettingName.WindowWidth:
                    {
                        BatchTool.Properties.Settings.Default.WindowWidth = newValue;
                    }
                    break;

                case SettingName.WindowHeight:
                    {
                        BatchTool.Properties.Settings.Default.WindowHeight = newValue;
                    }
                    break;

                case SettingName.UseDefaultBrowser:
                    {
                        BatchTool.Properties.Settings.Default.UseDefaultBrowser = newValue;
                    }
                    break;

                case SettingName.AdditionalParametersActive:
                    {
                        BatchTool.Properties.Settings.Default.AdditionalParametersActive = newValue;
                    }
                    break;
                case SettingName.UseCPE:
                    {
                        BatchTool.Properties.Settings.Default.UseCPE = newValue;
                    }
                    break;
                case SettingName.OpenVericutAfterSimulation:
                    {
                        BatchTool.Properties.Settings.Default.OpenVericutAfterSimulation = newValue;
                    }
                    break;

                // All current SettingName members have a case, so this is reached only by a value
                // cast from an int that has no member.
                default:
                    throw new NotImplementedException("Internal Setting: " + setting.ToString());
            }
            // Persists on every call, so a batch of changes writes the settings store once per
            // setting.
            BatchTool.Properties.Settings.Default.Save();

            //Raise event
            EventHandler handler = SettingChanged;
            // The handler is copied to a local first, so an unsubscribe after the null check
            // cannot cause a null call. The SettingName is passed as the sender, boxed, so
            // listeners can tell which setting changed.
            if (handler != null) handler(setting, EventArgs.Empty);

        }


    }
}
