/*
 * Reads and writes application settings in a plain key=value text file instead of the standard
 * configuration store. When SpecialSettingsProvider is constructed, it loads config.ini from the
 * current working directory into a dictionary. It answers reads from that dictionary and, on
 * writes, updates the dictionary and rewrites the whole file. The attribute on AppSettings binds
 * it to this provider, and AppSettings exposes each setting as a string property over the settings
 * indexer. As a result, every value arrives as text, including sizes and true/false flags.
 */
using System;
using System.Configuration;
using System.IO;

internal class SpecialSettingsProvider : SettingsProvider
{
    /// <summary>
    /// Holds every key read from the file plus any value written since; GetPropertyValues reads
    /// only from here.
    /// </summary>
    System.Collections.Generic.Dictionary<string,string> m_IniFileDictionary;

    public SpecialSettingsProvider()
    {
        m_IniFileDictionary = new System.Collections.Generic.Dictionary<string, string>();

        // The path depends on the process's current directory, not the executable's folder, and a
        // missing file makes the StreamReader constructor throw.
        string iniFilePath = Path.Combine(Environment.CurrentDirectory, "config.ini");
        Console.WriteLine(iniFilePath);
        StreamReader rdr = new StreamReader(iniFilePath);
        string line = string.Empty;
        // The loop ends when ReadLine returns null at the end of the file.
        while(line != null)
        {
            line = rdr.ReadLine();
            if(line == null)
            {
                break;
            }

            int split = line.IndexOf("=");
            if (split < 0)
            {
                continue;
            }
            // Nothing is trimmed: "Width = 300" yields the key "Width " and the value " 300",
            // which a lookup for "Width" will not match.
            string key = line.Substring(0, split);
            string value = line.Substring(split + 1, line.Length - split - 1);

            // Add throws ArgumentException on a repeated key, so each key may appear only once in
            // the file.
            m_IniFileDictionary.Add(key, value);
        }
        rdr.Close();
    }

    /// <summary>
    /// Returns the name of the executing assembly's first module; assigning a new name has no
    /// effect.
    /// </summary>
    public override string ApplicationName
    {
        get
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].Name;
        }
        set { return; }
    }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
    {
        SettingsPropertyValueCollection propValues = new SettingsPropertyValueCollection();
        foreach (SettingsProperty prop in collection)
        {
            SettingsPropertyValue propValue = new SettingsPropertyValue(prop);
            // Starts the value as unchanged, so it counts as modified only after a later
            // assignment.
            propValue.IsDirty = false;

            try
            {
                // A key absent from the file throws, and the error is rewrapped as
                // ConfigurationErrorsException. Because every property must be found here, the
                // DefaultSettingValue attributes never act as a fallback.
                propValue.SerializedValue = m_IniFileDictionary[prop.Name];
            }
            catch (Exception e)
            {
                throw new ConfigurationErrorsException("Key not found!", e);
            }

            propValues.Add(propValue);
        }

        return propValues;
    }

    public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
    {
        foreach (SettingsPropertyValue propVal in collection)
        {                            
            try
            {
                // Serialized values must be strings, since any other type fails the cast and is
                // reported as ConfigurationErrorsException. A name not yet in the dictionary is
                // added rather than rejected.
                m_IniFileDictionary[propVal.Name] = (string)propVal.SerializedValue;
            }
            catch (Exception e)
            {
                throw new ConfigurationErrorsException("Key not found!", e);
            }
        }

        // Rebuilds config.ini in the current directory from the dictionary alone, one key=value
        // per line. Lines from the file that had no '=' are therefore not written back.
        StreamWriter wrtr = new StreamWriter("config.ini");
        foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in m_IniFileDictionary)
        {
            wrtr.WriteLine("{0}={1}", kvp.Key, kvp.Value);
        }

        wrtr.Close();
    }

    public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
    {
        // Registers the provider under ApplicationName and ignores the name passed in.
        base.Initialize(this.ApplicationName, config);
    }
}

/// <summary>
/// Routes every AppSettings property through SpecialSettingsProvider rather than the default
/// settings provider.
/// </summary>
[System.Configuration.SettingsProvider(typeof(SpecialSettingsProvider))]
internal class AppSettings : System.Configuration.ApplicationSettingsBase
{
    /// <summary>
    /// Each property reads and writes the indexer under its own name; the form uses the indexer
    /// directly with these same names.
    /// </summary>
    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("Fortress Scene")]
    public string AppTitle
    {
        get
        {
            return ((string)(this["AppTitle"]));
        }
        set
        {
            this["AppTitle"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("http://start-page.example/")]
    public string StartUrl
    {
        get
        {
            return ((string)(this["StartUrl"]));
        }
        set
        {
            this["StartUrl"] = value;
        }
    }

    /// <summary>
    /// Width and Height are kept as strings, and the form turns them into numbers with int.Parse.
    /// </summary>
    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("300")]
    public string Width
    {
        get
        {
            return ((string)(this["Width"]));
        }
        set
        {
            this["Width"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("450")]
    public string Height
    {
        get
        {
            return ((string)(this["Height"]));
        }
        set
        {
            this["Height"] = value;
        }
    }

    /// <summary>
    /// The flag settings hold the text "true" or "false", which the form compares as exact strings.
    /// </summary>
    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string VerticalScrollbar
    {
        get
        {
            return ((string)(this["VerticalScrollbar"]));
        }
        set
        {
            this["VerticalScrollbar"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string HorizontalScrollbar
    {
        get
        {
            return ((string)(this["HorizontalScrollbar"]));
        }
        set
        {
            this["HorizontalScrollbar"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string AllowFullScreen
    {
        get
        {
            return ((string)(this["AllowFullScreen"]));
        }
        set
        {
            this["AllowFullScreen"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string AllowMinimize
    {
        get
        {
            return ((string)(this["AllowMinimize"]));
        }
        set
        {
            this["AllowMinimize"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string Resizable
    {
        get
        {
            return ((string)(this["Resizable"]));
        }
        set
        {
            this["Resizable"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string TopBar
    {
        get
        {
            return ((string)(this["TopBar"]));
        }
        set
        {
            this["TopBar"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string Debugger
    {
        get
        {
            return ((string)(this["Debugger"]));
        }
        set
        {
            this["Debugger"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string FullScreen
    {
        get
        {
            return ((string)(this["FullScreen"]));
        }
        set
        {
            this["FullScreen"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("true")]
    public string ShowMinimizeTooltip
    {
        get
        {
            return ((string)(this["ShowMinimizeTooltip"]));
        }
        set
        { 
            this["ShowMinimizeTooltip"] = value; 
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("FortressScene")]
    public string MinimizeTitle
    {
        get
        {
            return ((string)(this["MinimizeTitle"]));
        }
        set
        {
            this["MinimizeTitle"] = value;
        }
    }

    [System.Configuration.ApplicationScopedSettingAttribute()]
    [System.Configuration.DefaultSettingValueAttribute("is minimized, click it to restore")]
    public string MinimizeText
    {
        get
        {
            return ((string)(this["MinimizeText"]));
        }
        set
        {
            this["MinimizeText"] = value;
        }
    }
}
