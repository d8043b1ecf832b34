using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Config
{
    // Writes the shipped config.ini, with the given "Key=value" lines in place of its own, into a new
    // temporary folder and makes that the working folder, where SpecialSettingsProvider reads it.
    public static string Write(params string[] overrides)
    {
        // An override replaces the line whose key, the text before the first '=', matches; an
        // override for a key the file lacks is dropped.
        var lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"))
            .Select(line => overrides.FirstOrDefault(o => o.Split('=')[0] == line.Split('=')[0]) ?? line);
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "config.ini");
        File.WriteAllLines(path, lines);
        // This is process-wide, which is why the assembly runs its tests one at a time.
        Environment.CurrentDirectory = folder;
        return path;
    }
}
