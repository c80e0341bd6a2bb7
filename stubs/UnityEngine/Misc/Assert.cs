// Stand-in for the Unity engine: UnityEngine.Assertions (a failed check logs an error, or throws when raiseExceptions is set).
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public class AssertionException : System.Exception
	{
		public AssertionException(string message) : base(message) { }
	}

	public static class Assert
	{
		public static bool raiseExceptions;

		static void Fail(string what, string message)
		{
			string text = "Assertion failed. " + what + (message != null ? "\n" + message : "");
			if (raiseExceptions) throw new AssertionException(text);
			Debug.LogError(text);
		}
		public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
		public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
		public static void IsNull(object value, string message = null) { if (!IsNullish(value)) Fail("Value was not Null", message); }
		public static void IsNotNull(object value, string message = null) { if (IsNullish(value)) Fail("Value was Null", message); }
		public static void AreEqual<T>(T expected, T actual, string message = null)
		{
			if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
		}
		public static void AreNotEqual<T>(T expected, T actual, string message = null)
		{
			if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message);
		}
		static bool IsNullish(object v) { return v == null || (v is Object o && o == null); }
	}
}
