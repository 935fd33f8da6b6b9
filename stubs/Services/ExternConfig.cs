// Stand-in for the channel's external configuration: this build has none, so every key answers the caller's default.
public static class ExternConfig
{
    public static int GetValue(string key, int def)
    {
        return def;
    }
}
