using CGTLib;

namespace BatchTool
{
    /// <summary>
    /// The VCProjectEditor is responsible for changing relevant properties inside the vcProject file.
    /// </summary>
    public static class VCProjectEditor
    {
        /// <summary>
        /// Determines whether the specified VcProject version is supported.
        /// </summary>
        /// <param name="_vcProjectFile">The vc project file.</param>
        /// <returns></returns>
        public static bool IsVersionSupported(XmlFile _vcProjectFile)
        {
            // The root must be VcProject with a Version attribute. If either is missing, the
            // chained calls throw NullReferenceException instead of returning false.
            switch (_vcProjectFile.AlvoNixDocument.Element("VcProject").Attribute("Version").Value)
            {
                // Only these exact strings count, so "8.2" or "8.10" is unsupported. The methods
                // that check support then return without editing.
                case "7.1": return true;
                case "7.2": return true;
                case "7.3": return true;
                case "7.4": return true;
                case "8.0": return true;
                case "8.1": return true;
                default: return false;
            }

        }


        /// <summary>
        /// Determines whether the ipfile setting is enabled or not.
        /// </summary>
        /// <param name="_vcProjectFile">The _vc project file.</param>
        /// <returns></returns>
        public static bool IsIpfileEnabled(XmlFile _vcProjectFile)
        {
            if (!IsVersionSupported(_vcProjectFile)) return false;
            // The comparison is case-sensitive, so "On" reads as disabled. The AutoSave/IP element
            // and its End attribute must exist.
            if (_vcProjectFile.AlvoNixDocument.Element("VcProject").Element("AutoSave").Element("IP").Attribute("End").Value == "on")  return true;
            return false;
        }



        /// <summary>
        /// Sets the ipfile options. If the storeIPFile flag is true the option is set to ON and the file path is stored, otherwise the option is set to OFF.
        /// </summary>
        /// <param name="_vcProjectFile">The _vc project file.</param>
        /// <param name="storeIPFile">if set to <c>true</c> will store ipfile.</param>
        /// <param name="filePath">The file path.</param>
        public static void SetIpfileOptions(XmlFile _vcProjectFile, bool storeIPFile, string filePath)
        {
            if (!IsVersionSupported(_vcProjectFile)) return;

            // Both branches set When to "each". Switching off leaves the previous Save path in the
            // file.
            if (storeIPFile)
            {
                // AutoSave/IP with End and When attributes and a Save child must already exist;
                // nothing is created here.
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("AutoSave").Element("IP").Attribute("End").Value = "on";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("AutoSave").Element("IP").Attribute("When").Value = "each";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("AutoSave").Element("IP").Element("Save").Value = filePath;
            }
            else
            {
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("AutoSave").Element("IP").Attribute("End").Value = "off";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("AutoSave").Element("IP").Attribute("When").Value = "each";
            }
        }



        /// <summary>
        /// Sets the opti path file suffix.
        /// </summary>
        /// <param name="_vcProjectFile">The _vc project file.</param>
        public static void SetOptiPathFileSuffix(XmlFile _vcProjectFile)
        {
            if (!IsVersionSupported(_vcProjectFile)) return;

            // Overwrites any existing output name with the wildcard suffix. Setup/OptiPath/Output
            // must already exist.
            _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Setup").Element("OptiPath").Element("Output").Value = "*.opti";
        }



        /// <summary>
        /// For versions 7.1 and 7.2 sets the start and stop options. Start="start", 
        /// Stop= "end", 
        /// "Stop at synchronized collision" = "off",
        /// "Stop to check for machine errors" = "off",
        /// "Pause after each warning message" = "off".
        /// For versions 7.3 to 8.1 removes all breakpoints.
        /// </summary>
        /// <param name="_vcProjectFile">The _vc project file.</param>
        public static void RemoveStartStopOptions(XmlFile _vcProjectFile)
        {
            // There is no IsVersionSupported check here. A version in neither list falls through
            // both branches and leaves the document unchanged.
            string version = _vcProjectFile.AlvoNixDocument.Element("VcProject").Attribute("Version").Value;
            bool is7Version = false;
            if (version == "7.1") { is7Version = true; }
            if (version == "7.2") { is7Version = true; }

            // For 7.1 and 7.2 the options sit on the Start and Stop elements; later versions use
            // Breakpoints. The two branches never both apply.
            if (is7Version)
            {
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Start").Attribute("Type").Value = "start";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Stop").Attribute("Type").Value = "end";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Stop").Attribute("StopAtCollision").Value = "off";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Stop").Element("Error").Attribute("Check").Value = "off";
                _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Stop").Element("Warn").Attribute("Check").Value = "off";
            }



            // RemoveNodes empties Breakpoints but keeps the element itself, so the file still
            // contains an empty Breakpoints element.
            if (version == "7.3") { _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Breakpoints").RemoveNodes(); }
            if (version == "7.4") { _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Breakpoints").RemoveNodes(); }
            if (version == "8.0") { _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Breakpoints").RemoveNodes(); }
            if (version == "8.1") { _vcProjectFile.AlvoNixDocument.Element("VcProject").Element("Breakpoints").RemoveNodes(); }
        }
    }
}
