/*
 * Tests VcProject's change notifications and how it chooses its IP file name. Projects are built
 * without running the constructor, and only VcProjectFile and SimulationSetting are filled in. The
 * private getIpFilePath is read through reflection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using CGTLib;
using Xunit;

namespace BatchTool.Tests
{
    public class VcProjectTests
    {
        /// <summary>
        /// A project of the given file, made without the constructor, whose version message needs WPF.
        /// </summary>
        private static VcProject project(string filePath)
        {
            // GetUninitializedObject runs neither the constructor nor field initializers, so every
            // member not set below keeps its default value.
            var vcProject = (VcProject)FormatterServices.GetUninitializedObject(typeof(VcProject));
            typeof(VcProject).GetProperty("VcProjectFile").SetValue(vcProject, new XmlFile(filePath, true));
            vcProject.SimulationSetting = new VcProjectSetting();
            return vcProject;
        }

        [Fact]
        public void StatusAndSettingChangesAreAnnouncedToBindings()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vcproject");
            File.WriteAllText(path, "<VcProject Version=\"8.0\"/>");
            VcProject vcProject = project(path);
            var names = new List<string>();
            vcProject.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            ((INotifyPropertyChanged)vcProject.SimulationSetting).PropertyChanged += (s, e) => names.Add(e.PropertyName);

            // Setting Status to Error disables SimulationSetting. The recorded order shows that
            // the setting's IsEnabled change is announced before the project's Status and
            // StatusText.
            vcProject.Status = VcProject.StatusType.Error;

            Assert.False(vcProject.SimulationSetting.IsEnabled);
            Assert.Equal(new[] { "IsEnabled", "Status", "StatusText" }, names);
        }

        [Fact]
        public void IpFileOfAnotherProjectWithALongerNameIsNotTaken()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "part.vcproject"), "<VcProject Version=\"8.0\"/>");
            // The file of a project named "part2" starts with "part" but must not be taken for
            // this project's IP file.
            File.WriteAllText(Path.Combine(folder, "part2-batch_ip-.ip"), "");
            VcProject vcProject = project(Path.Combine(folder, "part.vcproject"));
            PropertyInfo ipFilePath = typeof(VcProject).GetProperty("getIpFilePath", BindingFlags.NonPublic | BindingFlags.Instance);

            // With no matching file, the path is the project name plus "-batch_ip-.ip" in the
            // project's folder.
            Assert.Equal(Path.Combine(folder, "part-batch_ip-.ip"), ipFilePath.GetValue(vcProject));

            // Once "part-batch_ip-3.ip" exists, that numbered file is returned in place of the
            // unnumbered name.
            File.WriteAllText(Path.Combine(folder, "part-batch_ip-3.ip"), "");
            Assert.Equal(Path.Combine(folder, "part-batch_ip-3.ip"), ipFilePath.GetValue(vcProject));
        }
    }
}
