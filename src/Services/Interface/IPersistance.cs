/*
 * Saves and reads values described by PersistanceInputData.
 */
using Data;

namespace Services.Interface
{
    public interface IPersistance
    {
        void Save(PersistanceInputData inputData);

        PersistanceOutputData Get(PersistanceInputData inputData);
    }
}
