/*
 * One compatible version entry, with its download url, architecture label and version text.
 */
using System;


namespace Data
{
    [Serializable]
    public class VersionData
    {
        public string url;
        public string architecture;
        public string version;
    }
}
