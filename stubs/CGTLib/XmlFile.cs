// Stand-in for CGTLib's XmlFile, which no package registry serves: holds a loaded XML file and its
// name and path parts, and writes each change of the document back to the file when asked to.
using System.IO;
using System.Xml.Linq;

namespace CGTLib
{
    /// <summary>
    /// An XML file loaded into an XDocument.
    /// </summary>
    public class XmlFile
    {
        private readonly string _filePath;

        /// <summary>
        /// Loads the file. With saveOnChange every change of the document is saved to the file at once.
        /// </summary>
        /// <param name="filePath">The path of the XML file.</param>
        /// <param name="saveOnChange">if set to <c>true</c> each change is written back to the file.</param>
        public XmlFile(string filePath, bool saveOnChange)
        {
            _filePath = Path.GetFullPath(filePath);
            AlvoNixDocument = XDocument.Load(_filePath);
            if (saveOnChange)
            {
                AlvoNixDocument.Changed += (sender, e) => AlvoNixDocument.Save(_filePath);
            }
        }

        /// <summary>
        /// The loaded document.
        /// </summary>
        public XDocument AlvoNixDocument { get; private set; }

        public string GetFileName
        {
            get { return Path.GetFileName(_filePath); }
        }

        public string GetFileNameAndPath
        {
            get { return _filePath; }
        }

        public string GetFileNameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(_filePath); }
        }

        /// <summary>
        /// The folder and the name of the file, without its extension.
        /// </summary>
        public string GetFileNameAndPathWithoutExtension
        {
            get { return Path.Combine(GetDirectoryName, GetFileNameWithoutExtension); }
        }

        public string GetDirectoryName
        {
            get { return Path.GetDirectoryName(_filePath); }
        }
    }
}
