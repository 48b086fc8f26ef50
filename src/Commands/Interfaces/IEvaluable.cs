/*
 * Version check taking the installed version, the server version and the compatible versions, with
 * one event per outcome.
 */
using System;

namespace Commands.Interfaces
{
    public interface IEvaluable : ICommand<string, string, string[]>
    {
        event EventHandler OnRemoteVersionCompatible;
        event EventHandler OnRemoteVersionIncompatible;
        event EventHandler OnInstalledVersionCompatible;
    }
}
