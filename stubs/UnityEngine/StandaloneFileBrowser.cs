// Stand-in of the folder panel plugin (SFB): the panel is a console prompt. The next line typed is the
// folder; an empty line cancels.
using System;
using UnityEngine;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            Console.WriteLine(title + ":");
            string folder = Player.ReadLine();
            return string.IsNullOrEmpty(folder) ? new string[0] : new[] { folder };
        }
    }
}
