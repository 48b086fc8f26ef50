/*
 * Stores and reads string values in Unity PlayerPrefs by key. Get wraps whatever
 * PlayerPrefs.GetString returns for the key in PersistanceOutputData.
 */
using Data;
using Services.Interface;
using UnityEngine;

namespace Services.Implementation
{
    public class PlayerPrefsPersistanceService : IPersistance
    {
        public void Save(PersistanceInputData inputData)
        {
            PlayerPrefs.SetString(inputData.Key, inputData.Value);
        }

        public PersistanceOutputData Get(PersistanceInputData inputData)
        {
            return new PersistanceOutputData(PlayerPrefs.GetString(inputData.Key));
        }
    }
}
