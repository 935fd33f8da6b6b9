using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Runs example/ (the game with Unity's player played by the host) as a process: typed commands in, the
// printed screen and standard error out.
public static class Play
{
    static string Dll
    {
        get
        {
            var tfm = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/', '\\'));
            DirectoryInfo config = tfm.Parent, root = config.Parent.Parent.Parent;
            return Path.Combine(root.FullName, "example", "bin", config.Name, tfm.Name, "example.dll");
        }
    }

    // A base URL that every web request of the game goes to instead (the engine's WWW_REDIRECT), or null.
    public static string WwwRedirect;

    // The device's locale (LC_ALL) for the next runs, or null for the machine's.
    public static string Locale;

    public static string NewData()
    {
        return Directory.CreateTempSubdirectory("play").FullName;
    }

    // A saved game past its first launch and opening fight: later launches go to Main after 2 s.
    public static string PastOpening()
    {
        string data = NewData();
        Run(data, "wait 3");
        return data;
    }

    // Sets saved PlayerPrefs entries ("s coin 300": type i/f/s, key, value) over the save in dataPath.
    public static string Set(string data, params string[] prefs)
    {
        File.AppendAllLines(Path.Combine(data, "playerprefs.txt"), prefs.Select(p => p.Replace(' ', '\t')));
        return data;
    }

    // A value in the saved PlayerPrefs (coins show nowhere on screen).
    public static string Pref(string data, string key)
    {
        return File.ReadLines(Path.Combine(data, "playerprefs.txt")).Select(l => l.Split('\t')).Last(p => p[1] == key)[2];
    }

    public static (string stdout, string stderr) Run(string dataPath, params string[] commands)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Dll + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardInputEncoding = new UTF8Encoding(false),
            StandardOutputEncoding = Encoding.UTF8,
            StandardErrorEncoding = Encoding.UTF8,
        };
        psi.Environment["PERSISTENT_DATA_PATH"] = dataPath;
        psi.Environment["RANDOM_SEED"] = "1";
        // A time zone east of UTC, as the players' phones: local and UTC times differ.
        psi.Environment["TZ"] = "Asia/Shanghai";
        if (Locale != null)
            psi.Environment["LC_ALL"] = Locale;
        if (WwwRedirect != null)
            psi.Environment["WWW_REDIRECT"] = WwwRedirect;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        foreach (string c in commands)
            p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        Assert.True(p.WaitForExit(120000), "example/ did not end");
        return (output.Result, err.Result);
    }

    // Runs, checks that nothing threw, and returns what each look printed, in order.
    public static List<string> Screens(string dataPath, params string[] commands)
    {
        var (stdout, stderr) = Run(dataPath, commands);
        Assert.DoesNotContain("EXCEPTION", stderr);
        return ("\n" + stdout).Split("\n> ").Where(s => s.StartsWith("look"))
            .Select(s => s.Substring(s.IndexOf('\n') + 1)).ToList();
    }

    public static string Rep(int n, string command)
    {
        return string.Join("\n", Enumerable.Repeat(command, n));
    }

    // The descendants total shown in the title.
    public static long Total(string screen)
    {
        return long.Parse(Regex.Match(screen, "儿孙：([0-9,]+)").Groups[1].Value.Replace(",", ""));
    }
}
