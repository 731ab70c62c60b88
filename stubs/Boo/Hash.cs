// Replacement for the Boo/UnityScript runtime: Boo's Hash literal type. Not the original code.
namespace Boo.Lang
{
    /// <summary>Boo's hash literal: a plain Hashtable, filled through collection initialisers.</summary>
    public class Hash : System.Collections.Hashtable { }
}
