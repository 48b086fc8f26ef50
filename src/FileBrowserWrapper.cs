/*
 * Opens a single-selection native folder picker and returns the chosen path, or an empty string
 * when the user cancels.
 */
using SFB;

public class FileBrowserWrapper
{
	public static string OpenFolderPanel(string title)
	{
		string[] folder = StandaloneFileBrowser.OpenFolderPanel(title, "", false);
		if (folder.Length == 0)
		{
			return string.Empty;
		}

		// Returning only the first selection
		return folder[0];
	}
}
