// Stands in for the UnityScript runtime (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang) that decompiled UnityScript code refers to.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's +: string concatenation when either side is a string, numeric addition otherwise.
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		public static object op_Addition(object lhs, object rhs)
		{
			if (lhs is string || rhs is string)
				return string.Concat(lhs, rhs);
			TypeCode type = (TypeCode)Math.Max(Math.Max((int)Type.GetTypeCode(lhs.GetType()), (int)Type.GetTypeCode(rhs.GetType())), (int)TypeCode.Int32);
			if (type == TypeCode.Decimal)
				return Convert.ToDecimal(lhs) + Convert.ToDecimal(rhs);
			if (type <= TypeCode.UInt64)
				return Convert.ChangeType(Convert.ToInt64(lhs) + Convert.ToInt64(rhs), type);
			return Convert.ChangeType(Convert.ToDouble(lhs) + Convert.ToDouble(rhs), type);
		}

		// The value when it already is a toType, else a conversion where one exists (IConvertible or a user-defined cast), else InvalidCastException.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			foreach (Type owner in new[] { toType, value.GetType() })
				foreach (MethodInfo cast in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((cast.Name == "op_Implicit" || cast.Name == "op_Explicit") && cast.ReturnType == toType && cast.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						return cast.Invoke(null, new[] { value });
			if (value is IConvertible)
				return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}

namespace UnityScript.Lang
{
	internal static class Placeholder { }
}
