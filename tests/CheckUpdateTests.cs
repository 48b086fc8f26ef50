/*
 * Checks that starting the CheckUpdate component writes every folder named Jallevia found below
 * the Program Files path to the error stream, one per line. Nested folders are found as well, and
 * sibling folders with other names are left out. The test sets up a temp working directory, builds
 * the folders inside it, captures Console.Error and steps the player until something is logged.
 * Everything it changed is then put back.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class CheckUpdateTests
{
    [Fact]
    public void Start_LogsEveryJalleviaFolderBelowProgramFiles()
    {
        string working = Directory.GetCurrentDirectory();
        TextWriter error = Console.Error;
        var log = new StringWriter();
        DirectoryInfo folder = Directory.CreateTempSubdirectory("check-update");
        try
        {
            // The working directory moves into the temp folder first, so the directories created
            // below land inside it wherever their paths are relative, and they are deleted with
            // it.
            Directory.SetCurrentDirectory(folder.FullName);
            Directory.CreateDirectory(Path.Combine(@"C:\\Program Files", "Jallevia"));
            Directory.CreateDirectory(Path.Combine(@"C:\\Program Files", "Vendor", "Jallevia"));
            Directory.CreateDirectory(Path.Combine(@"C:\\Program Files", "Other"));
            Console.SetError(log);
            Player.Begin();
            new GameObject("CheckUpdate").AddComponent<CheckUpdate>();
            // This runs at most 200 frames, about a second with the sleeps, and stops as soon as
            // anything has been logged.
            for (int frame = 0; frame < 200 && log.ToString().Length == 0; frame++)
            {
                Player.Step();
                Thread.Sleep(5);
            }
        }
        finally
        {
            // This restores state even when stepping throws, so later tests write to the real
            // error stream and resolve paths from the original directory.
            Console.SetError(error);
            Directory.SetCurrentDirectory(working);
            folder.Delete(true);
        }

        // Empty entries are dropped so a trailing newline adds no item. The expected order is the
        // top-level folder before the nested one, and "Other" must not appear.
        string[] logged = log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { Path.Combine(@"C:\\Program Files", "Jallevia"), Path.Combine(@"C:\\Program Files", "Vendor", "Jallevia") },
            logged);
    }
}
