/*
 * Tests VCProjectEditor's edits of project XML files. Each test writes a small project with a
 * chosen Version attribute, loads it as an XmlFile, and lets the editor change it. It then rereads
 * the file from disk, so only edits that were saved are seen. The tests cover which versions are
 * supported, reading and writing the IP autosave options, the OptiPath output suffix, and the
 * version-dependent removal of start and stop options.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CGTLib;
using Xunit;

namespace BatchTool.Tests
{
    public class VCProjectEditorTests
    {
        /// <summary>
        /// Writes a project file of the given version and loads it as VcProject does.
        /// </summary>
        private static XmlFile writeProject(string version, string ipEnd = "on")
        {
            // A random name in the temp folder gives every call its own file, so tests never see
            // each other's edits.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vcproject");
            // Each element the editor may touch starts with a distinctive value. These are IP End
            // from ipEnd, When "never", Save "old.ip", Output "part.tp", both types "block", every
            // check "on", and one breakpoint, so any change is visible.
            File.WriteAllText(path,
                "<VcProject Version=\"" + version + "\">" +
                "<AutoSave><IP End=\"" + ipEnd + "\" When=\"never\"><Save>old.ip</Save></IP></AutoSave>" +
                "<Setup><OptiPath><Output>part.tp</Output></OptiPath></Setup>" +
                "<Start Type=\"block\"/>" +
                "<Stop Type=\"block\" StopAtCollision=\"on\"><Error Check=\"on\"/><Warn Check=\"on\"/></Stop>" +
                "<Breakpoints><Breakpoint Line=\"10\"/></Breakpoints>" +
                "</VcProject>");
            return new XmlFile(path, true);
        }

        private static XElement onDisk(XmlFile project)
        {
            // The file is reread from its path instead of being read through project, so
            // assertions reflect only what was written to disk.
            return XDocument.Load(project.GetFileNameAndPath).Root;
        }

        [Fact]
        public void OnlyListedVersionsAreSupportedAndIpReadsOnlyOn()
        {
            // 7.1 and 8.1 are accepted but 8.2 is not, so support is decided per listed version
            // rather than by a range starting at 7.
            Assert.True(VCProjectEditor.IsVersionSupported(writeProject("7.1")));
            Assert.True(VCProjectEditor.IsVersionSupported(writeProject("8.1")));
            Assert.False(VCProjectEditor.IsVersionSupported(writeProject("8.2")));

            // IP reads as enabled only for a supported version with End exactly "on"; "On" and
            // version 8.2 both give false.
            Assert.True(VCProjectEditor.IsIpfileEnabled(writeProject("8.0", "on")));
            Assert.False(VCProjectEditor.IsIpfileEnabled(writeProject("8.0", "On")));
            Assert.False(VCProjectEditor.IsIpfileEnabled(writeProject("8.2", "on")));
        }

        [Fact]
        public void IpfileOptionsAreWrittenToTheFile()
        {
            XmlFile project = writeProject("8.0", "off");
            // Enabling sets End to "on", When to "each", and replaces the Save path with the given
            // one.
            VCProjectEditor.SetIpfileOptions(project, true, @"C:\jobs\part-batch_ip-.ip");
            XElement ip = onDisk(project).Element("AutoSave").Element("IP");
            Assert.Equal("on", ip.Attribute("End").Value);
            Assert.Equal("each", ip.Attribute("When").Value);
            Assert.Equal(@"C:\jobs\part-batch_ip-.ip", ip.Element("Save").Value);

            // Disabling sets End to "off" but keeps the earlier Save path; the empty path passed
            // here is not written.
            VCProjectEditor.SetIpfileOptions(project, false, "");
            ip = onDisk(project).Element("AutoSave").Element("IP");
            Assert.Equal("off", ip.Attribute("End").Value);
            Assert.Equal(@"C:\jobs\part-batch_ip-.ip", ip.Element("Save").Value);

            // For unsupported version 8.2 the file is left unchanged, so End stays at its initial
            // "on".
            XmlFile unsupported = writeProject("8.2");
            VCProjectEditor.SetIpfileOptions(unsupported, false, "");
            Assert.Equal("on", onDisk(unsupported).Element("AutoSave").Element("IP").Attribute("End").Value);
        }

        [Fact]
        public void OptiPathSuffixIsSet()
        {
            XmlFile project = writeProject("7.4");
            VCProjectEditor.SetOptiPathFileSuffix(project);
            // The original "part.tp" output is replaced by the pattern "*.opti".
            Assert.Equal("*.opti", onDisk(project).Element("Setup").Element("OptiPath").Element("Output").Value);
        }

        [Fact]
        public void StartStopOptionsAreRemovedByVersion()
        {
            // For version 7.2, Start and Stop types become "start" and "end", the collision, error
            // and warning checks are turned off, and the breakpoint is kept.
            XElement version7 = removeStartStopOptions("7.2");
            Assert.Equal("start", version7.Element("Start").Attribute("Type").Value);
            Assert.Equal("end", version7.Element("Stop").Attribute("Type").Value);
            Assert.Equal("off", version7.Element("Stop").Attribute("StopAtCollision").Value);
            Assert.Equal("off", version7.Element("Stop").Element("Error").Attribute("Check").Value);
            Assert.Equal("off", version7.Element("Stop").Element("Warn").Attribute("Check").Value);
            Assert.Single(version7.Element("Breakpoints").Elements());

            // For version 8.1 the breakpoints are cleared while the Start type stays "block".
            XElement version8 = removeStartStopOptions("8.1");
            Assert.Empty(version8.Element("Breakpoints").Elements());
            Assert.Equal("block", version8.Element("Start").Attribute("Type").Value);

            // For unknown version 9.0 nothing changes: the breakpoint and the "block" types
            // remain.
            XElement unknown = removeStartStopOptions("9.0");
            Assert.Single(unknown.Element("Breakpoints").Elements());
            Assert.Equal("block", unknown.Element("Stop").Attribute("Type").Value);
        }

        private static XElement removeStartStopOptions(string version)
        {
            XmlFile project = writeProject(version);
            VCProjectEditor.RemoveStartStopOptions(project);
            return onDisk(project);
        }
    }
}
