/*
 * Wraps the string read back by the persistence service.
 */
namespace Data
{
    public struct PersistanceOutputData
    {
        public string Value;

        public PersistanceOutputData(string value)
        {
            Value = value;
        }
    }
}
