/*
 * Answers the 64-bit OS question for the data access interface from
 * Environment.Is64BitOperatingSystem.
 */
using System;

public class EnvironmentAdapter: IEnvironmentDataAccess
{
    public bool Is64BitsOS { get {return Environment.Is64BitOperatingSystem;}}
}
