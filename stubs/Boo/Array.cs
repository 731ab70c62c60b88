// Replacement for the Boo/UnityScript runtime: UnityScript's dynamic Array. Not the original code.
using System.Collections;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable untyped array, kept in an ArrayList.</summary>
    public class Array : IEnumerable
    {
        readonly ArrayList items = new ArrayList();

        public int length => items.Count;

        public object this[int index] => items[index];

        public void Add(object value) => items.Add(value);

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
