// Stand-in for S1Util, whose OnS nothing in the project explains: it keeps each string it is given.
using System.Collections.Generic;

public class S1Util
{
    public static readonly List<string> given = new List<string>();

    public static void OnS(string s) { given.Add(s); }
}
