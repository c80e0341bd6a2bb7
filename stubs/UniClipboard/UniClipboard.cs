// Replacement for UniClipboard: the clipboard text is kept in memory.
public static class UniClipboard
{
	static string s_text = "";

	public static void SetText(string text) { s_text = text; }
}
