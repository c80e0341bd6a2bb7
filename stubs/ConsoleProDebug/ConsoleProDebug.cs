// Replacement for Console Pro's ConsoleProDebug: a watched value goes to the log.
public static class ConsoleProDebug
{
	public static void Watch(string name, string value) { UnityEngine.Debug.Log("[Watch] " + name + " = " + value); }
}
