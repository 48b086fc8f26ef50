/*
 * Exposes the installation folder an installation command should target.
 */
namespace Commands.Implementations.DataTransporters.Interfaces
{
    public interface IInstallationCommandInputData
    {
        string InstallationFolder { get; }
    }
}
