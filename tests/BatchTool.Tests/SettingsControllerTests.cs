/*
 * Tests the static SettingsController: values are persisted in the application settings, changes
 * are announced with the setting name as sender, REPORT_TYPE reads back as an integer, and overall
 * validity depends on configured paths naming existing files. All tests share
 * Properties.Settings.Default and the static SettingChanged event, so each test sets every setting
 * its assertions rely on.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace BatchTool.Tests
{
    public class SettingsControllerTests
    {
        [Fact]
        public void SettingIsSavedToItsFileAndAnnounced()
        {
            var changed = new List<object>();
            // The sender is recorded because the controller announces a change with the
            // SettingName as sender, as the Contains check below expects.
            SettingsController.SettingChanged += (sender, e) => changed.Add(sender);
            string value = Path.GetRandomFileName();
            SettingsController.SetSetting(SettingsController.SettingName.PDF_PATH, value);
            // Reload rereads the persisted values, so the next assertion passes only if SetSetting
            // saved the value rather than just holding it in memory.
            Properties.Settings.Default.Reload();

            Assert.Equal(value, SettingsController.GetSetting(SettingsController.SettingName.PDF_PATH));
            Assert.Contains(SettingsController.SettingName.PDF_PATH, changed);
        }

        [Fact]
        public void ReportTypeIsReadAsInteger()
        {
            // "07" reading back as "7", and "html" as "0", shows the stored text is parsed as an
            // integer with 0 for non-numeric input.
            SettingsController.SetSetting(SettingsController.SettingName.REPORT_TYPE, "07");
            Assert.Equal("7", SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE));
            SettingsController.SetSetting(SettingsController.SettingName.REPORT_TYPE, "html");
            Assert.Equal("0", SettingsController.GetSetting(SettingsController.SettingName.REPORT_TYPE));
        }

        [Fact]
        public void SettingsAreInvalidWhileAPathNamesNoFile()
        {
            // GetTempFileName creates an empty file, so file exists, while file + ".missing" never
            // does.
            string file = Path.GetTempFileName();
            string missing = file + ".missing";
            SettingsController.SetSetting(SettingsController.SettingName.PDF_PATH, missing);
            SettingsController.SetSetting(SettingsController.SettingName.BROWSER_PATH, missing);
            SettingsController.SetSetting(SettingsController.SettingName.UseDefaultBrowser, "True");

            SettingsController.SetSetting(SettingsController.SettingName.VERICUT_PATH, missing);
            Assert.True(SettingsController.IsAnySettingInvalid());
            // IsSettingValid checks the candidate value passed in, not the stored one: the stored
            // VERICUT_PATH is missing, yet the existing file is accepted.
            Assert.True(SettingsController.IsSettingValid(SettingsController.SettingName.VERICUT_PATH, file));

            SettingsController.SetSetting(SettingsController.SettingName.VERICUT_PATH, file);
            // PDF_PATH and BROWSER_PATH still name no file here, yet the settings count as valid
            // while UseDefaultBrowser is "True".
            Assert.False(SettingsController.IsAnySettingInvalid());
            Assert.False(SettingsController.IsSettingValid(SettingsController.SettingName.VERICUT_PATH, missing));

            // Lowercase "false" still leaves the settings valid; only the exact string "False"
            // brings the missing paths into the check, which the next line shows.
            SettingsController.SetSetting(SettingsController.SettingName.UseDefaultBrowser, "false");
            Assert.False(SettingsController.IsAnySettingInvalid());
            SettingsController.SetSetting(SettingsController.SettingName.UseDefaultBrowser, "False");
            Assert.True(SettingsController.IsAnySettingInvalid());
            SettingsController.SetSetting(SettingsController.SettingName.PDF_PATH, file);
            SettingsController.SetSetting(SettingsController.SettingName.BROWSER_PATH, file);
            Assert.False(SettingsController.IsAnySettingInvalid());
        }
    }
}
