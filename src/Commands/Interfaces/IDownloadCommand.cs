/*
 * Download command that also reports progress through OnDownloadingActive while running.
 */
using System;
using Commands.Implementations.DataTransporters;

namespace Commands.Interfaces
{
    public interface IDownloadCommand : ICommand<DownloadOutputData>
    {
        event EventHandler OnDownloadingActive;
    }
}
