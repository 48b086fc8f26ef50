/*
 * Serializable server reply listing compatible versions, each with url, architecture and version
 * text. Each getter filters the list by an architecture substring and finds the highest parsed
 * Version among the matches. It then returns the first entry at that version that also fits the
 * requested bitness, and throws when none fits. Every version string in the filtered list must
 * parse with Version.Parse, or the call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Data
{
    [Serializable]
    public class ServerVersionData : EventArgs
    {
        public List<VersionData> compatible_version;

        public VersionData GetWindows64Data()
        {
            List<VersionData> architecture = GetArchitectureVersions("Windows");
            Version highestVersion = GetHighestVersion(architecture);
            
            for (int i = 0; i < architecture.Count; i++)
            {
                VersionData architectureData = architecture[i];
                Version architectureVersion = Version.Parse(architectureData.version);
                if (architectureData.architecture.Contains("64") && 
                    architectureVersion == highestVersion)
                {
                    return architectureData;
                }
            }

            throw new Exception("Data not found!");
        }

        public VersionData GetWindows32Data()
        {
            List<VersionData> architecture = GetArchitectureVersions("Windows");
            // The highest version is taken across all Windows entries of both bitnesses; e.g. with
            // a 64 entry at 1.3.0 and a 32 entry only at 1.2.0, no 32 entry reaches 1.3.0 and this
            // method throws.
            Version highestVersion = GetHighestVersion(architecture);
            
            for (int i = 0; i < architecture.Count; i++)
            {
                VersionData architectureData = architecture[i];
                Version architectureVersion = Version.Parse(architectureData.version);
                if (architectureData.architecture.Contains("32") && 
                    architectureVersion == highestVersion)
                {
                    return architectureData;
                }
            }

            throw new Exception("Data not found!");
        }

        public VersionData GetLinuxData()
        {
            // Linux entries are found by the Debian substring and matched on version alone, with
            // no bitness check.
            List<VersionData> architecture = GetArchitectureVersions("Debian");
            Version highestVersion = GetHighestVersion(architecture);
            
            for (int i = 0; i < architecture.Count; i++)
            {
                VersionData architectureData = architecture[i];
                Version architectureVersion = Version.Parse(architectureData.version);
                if (architectureVersion == highestVersion)
                {
                    return architectureData;
                }
            }
            
            throw new Exception("Data not found!");
        }

        private Version GetHighestVersion(List<VersionData> versions)
        {
            // If no entry matched the architecture, Max over the empty sequence of Version gives
            // null, the caller's loop has nothing to check, and the caller throws.
            return versions.Select(data => Version.Parse(data.version)).Max();
        }

        private List<VersionData> GetArchitectureVersions(string architecture) 
        {
            return compatible_version.Where(version => version.architecture.Contains(architecture)).ToList();
        }
    }
}
