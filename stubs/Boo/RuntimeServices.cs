// Replacement for the Boo/UnityScript runtime: late-bound operators and conversions. Not the original code.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    /// <summary>The late-bound operations the Boo compiler emits when operand types are only known at run time.</summary>
    public static class RuntimeServices
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] Implicit = { "op_Implicit" };
        static readonly string[] Conversions = { "op_Implicit", "op_Explicit" };

        // The string overloads let "a" + b be typed as string at the call site.
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + Str(rhs);
        public static string op_Addition(object lhs, string rhs) => Str(lhs) + rhs;

        /// <summary>Returns value as toType: unchanged if it already is one, numeric conversion between numbers,
        /// else a user-defined implicit/explicit conversion declared on either type.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (IsNumeric(value) && IsNumeric(toType)) return Convert.ChangeType(value, toType, Inv);
            if (TryOperator(Conversions, toType, new[] { value }, out object result, value.GetType(), toType)) return result;
            throw new InvalidCastException($"Cannot convert {TypeName(value)} to {toType}.");
        }

        /// <summary>Boo's ==: numbers compare by value across types; otherwise a user-defined op_Equality
        /// (so a destroyed Unity object equals null), else Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (IsNumeric(lhs) && IsNumeric(rhs))
                return IsFloating(lhs) || IsFloating(rhs)
                    ? Convert.ToDouble(lhs, Inv) == Convert.ToDouble(rhs, Inv)
                    : Convert.ToDecimal(lhs, Inv) == Convert.ToDecimal(rhs, Inv);
            if (TryOperator(new[] { "op_Equality" }, typeof(bool), new[] { lhs, rhs }, out object result, lhs?.GetType(), rhs?.GetType()))
                return (bool)result;
            return lhs != null && rhs != null && lhs.Equals(rhs);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value, Inv);

        public static float UnboxSingle(object value) => Convert.ToSingle(value, Inv);

        /// <summary>Boo truthiness: null is false, numbers are true when non-zero, strings when non-empty,
        /// objects with an implicit bool conversion (Unity objects) use it, anything else is true.</summary>
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is string s) return s.Length != 0;
            if (IsNumeric(value)) return Convert.ToDouble(value, Inv) != 0;
            if (TryOperator(Implicit, typeof(bool), new[] { value }, out object result, value.GetType())) return (bool)result;
            return true;
        }

        // Finds a public static method with one of the given names on one of the given types (base types included)
        // whose parameters accept args and whose return type fits 'returns' (any when null), and invokes it.
        static bool TryOperator(string[] names, Type returns, object[] args, out object result, params Type[] types)
        {
            foreach (Type type in types)
            {
                if (type == null) continue;
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    if (Array.IndexOf(names, m.Name) < 0 || (returns != null && !returns.IsAssignableFrom(m.ReturnType))) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++)
                    {
                        Type p = ps[i].ParameterType;
                        fits = args[i] == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(args[i]);
                    }
                    if (!fits) continue;
                    result = m.Invoke(null, args);
                    return true;
                }
            }
            result = null;
            return false;
        }

        static bool IsNumeric(object value) => value != null && IsNumeric(value.GetType());

        static bool IsNumeric(Type type) =>
            !type.IsEnum && Type.GetTypeCode(type) >= TypeCode.SByte && Type.GetTypeCode(type) <= TypeCode.Decimal;

        static bool IsFloating(object value) => value is float || value is double;

        static string Str(object value) => Convert.ToString(value, Inv) ?? string.Empty;

        static string TypeName(object value) => value == null ? "null" : value.GetType().FullName;
    }
}
