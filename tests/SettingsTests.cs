/*
 * Checks that AppSettings reads its keys from the config.ini in the working folder and writes
 * changes back to that file, and that a file lacking keys makes reading fail with
 * ConfigurationErrorsException.
 */
using System.Configuration;
using System.IO;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ReadsEachKeyFromConfigIniAndSavesItBack()
    {
        string path = Config.Write("AppTitle=Read From Ini");
        var settings = new AppSettings();
        Assert.Equal("Read From Ini", settings.AppTitle);

        settings.AppTitle = "Saved";
        settings.Save();
        Assert.Contains("AppTitle=Saved", File.ReadAllLines(path));
        // StartUrl comes from the shipped file, so this shows that saving keeps the keys it did
        // not change.
        Assert.Contains("StartUrl=http://start-page.example/", File.ReadAllLines(path));
    }

    [Fact]
    public void KeyMissingFromConfigIniFails()
    {
        string path = Config.Write();
        File.WriteAllLines(path, new[] { "AppTitle=Only this" });
        var error = Assert.Throws<ConfigurationErrorsException>(() => new AppSettings().AppTitle);
        Assert.Equal("Key not found!", error.Message);
    }
}
