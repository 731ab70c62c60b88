// Replacement for the Boo/UnityScript runtime: UnityScript's for-in loop helpers. Not the original code.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        /// <summary>An enumerator that yields nothing; also usable as a coroutine that ends at once.</summary>
        public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

        /// <summary>The enumerator a UnityScript for-in loop walks: a collection's enumerator, an enumerator
        /// itself, or nothing for null.</summary>
        public static IEnumerator GetEnumerator(object value)
        {
            switch (value)
            {
                case null: return EmptyEnumerator;
                case IEnumerable collection: return collection.GetEnumerator();
                case IEnumerator enumerator: return enumerator;
                default: throw new ArgumentException($"Cannot iterate over {value.GetType().FullName}.", nameof(value));
            }
        }

        /// <summary>Called after each iteration of a for-in loop with the loop variable's value, so that a
        /// changed value type could be written back. Every caller passes back the element it just read (the
        /// loop variable is never reassigned), so there is nothing to store; writing through the collection's
        /// indexer would also invalidate the running enumerator.</summary>
        public static void Update(IEnumerator enumerator, object newValue) { }
    }
}
