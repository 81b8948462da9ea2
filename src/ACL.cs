using System.Collections.Generic;

/// <summary>
/// The game's general-purpose node: k the object held, n and l a cell, a timer or a position, t and
/// text strings, and LstC the child list that each assignment to C adds to.
/// </summary>
public class ACL
{
    public object k;
    public object n;
    public object l;
    public string t;
    public string text;
    public List<ACL> LstC = new List<ACL>();
    public ACL C
    {
        set
        {
            LstC.Add(value);
        }
    }
}
