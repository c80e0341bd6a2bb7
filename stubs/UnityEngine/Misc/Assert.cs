// Stand-in for the Unity engine: UnityEngine.Assertions (a failed check logs an error, as in a Unity build without raiseExceptions).
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition) Debug.LogError("Assertion failed. Value was False" + (message != null ? "\n" + message : ""));
		}
	}
}
