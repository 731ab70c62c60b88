// Replacement for the Boo/UnityScript runtime: UnityScript's length extension. Not the original code.
namespace UnityScript.Lang
{
    public static class Extensions
    {
        /// <summary>UnityScript's array.length, compiled as a static call.</summary>
        public static int get_length(System.Array array) => array.Length;
    }
}
