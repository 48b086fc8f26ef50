/*
 * Event arguments carrying the version strings that GetVersionsService takes from the reply's app
 * array.
 */
using System;

namespace Data
{
    public class CompatibleVersionsData : EventArgs
    {
        public string[] Versions { get; }

        public CompatibleVersionsData(string[] versions)
        {
            Versions = versions;
        }
    }
}
