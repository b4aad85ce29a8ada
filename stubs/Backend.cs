// Stand-in for the game's backend server, which can't be had here.
using System.Collections.Generic;

public static class Backend
{
    public static string Answer(string url, Dictionary<string, string> form, out string error)
    {
        error = null;
        return "{\"error\":\"no backend yet\"}";
    }
}
