/// <summary>
/// Each level-named method only builds a string from string.Format(str, args) into a local, so str
/// with malformed placeholders throws FormatException here.
/// </summary>
public static class D
{
    public static void Log(string str, params object[] args)
    {
        string sprintf = string.Format(str, args);
    }

    public static void Warn(string str, params object[] args)
    {
        string sprintf = string.Format(str, args);
    }

    public static void Err(string str, params object[] args)
    {
        string sprintf = string.Format(str, args);
    }
}
