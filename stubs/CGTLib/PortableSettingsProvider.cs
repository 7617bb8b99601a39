// Stand-in for CGTLib's PortableSettingsProvider, which no package registry serves: keeps the user
// settings in one XML file beside the program, so they travel with it.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CGTLib
{
    /// <summary>
    /// A SettingsProvider that reads and writes the file SettingsFile beside the program.
    /// </summary>
    public class PortableSettingsProvider : SettingsProvider
    {
        /// <summary>
        /// The settings file: the program's name with the extension .settings, in the program's folder.
        /// </summary>
        public static string SettingsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".settings"); }
        }

        public override string ApplicationName { get; set; }

        /// <summary>
        /// The settings classes pass no name, so the provider names itself.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(typeof(PortableSettingsProvider).Name, config);
        }

        /// <summary>
        /// Reads every asked value from the file; a value the file lacks is the property's default.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            XElement[] stored = File.Exists(SettingsFile) ? XDocument.Load(SettingsFile).Root.Elements("setting").ToArray() : new XElement[0];
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                XElement setting = stored.FirstOrDefault(element => (string)element.Attribute("name") == property.Name);
                values.Add(new SettingsPropertyValue(property) { SerializedValue = setting != null ? setting.Value : property.DefaultValue, IsDirty = false });
            }
            return values;
        }

        /// <summary>
        /// Writes all the values to the file.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            var root = new XElement("settings");
            foreach (SettingsPropertyValue value in collection)
            {
                root.Add(new XElement("setting", new XAttribute("name", value.Name), value.SerializedValue));
            }
            new XDocument(root).Save(SettingsFile);
        }
    }
}
