/*
 * Abstraction over the environment, so OS bitness can be supplied by an adapter.
 */
using System;

public interface IEnvironmentDataAccess
{
    Boolean Is64BitsOS { get; }
}
