using System;
using Commands.Interfaces;
using Data;

namespace Commands.Implementations
{
    public class CheckEnoughDiskSpaceCommand : ICommand<long, long>
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError;

        /// <summary>
        /// Comoprueba el espacio disponible de una unidad de almacenamiento
        /// y lo compara con el espacio necesario
        /// </summary>
        /// <param name="driveSpace">Espacio disponible en la unidad</param>
        /// <param name="driveSpaceNeeded">Espcaio necesario de la descarga</param>
        public void Execute(long driveSpace, long driveSpaceNeeded)
        {
            if (HasEnoughSpace(driveSpace, driveSpaceNeeded))
            {
                OnSuccess?.Invoke(this, EventArgs.Empty);
                return;
            }
            
            OnError?.Invoke(this, new ErrorStateData(Utils.TextConstants.NOT_ENOUGH_SPACE_ERROR));
        }

        private bool HasEnoughSpace(long driveSpace, long driveSpaceNeeded)
        {
            if (driveSpace >= driveSpaceNeeded)
            {
                return true;
            }

            return false;
        }
    }
}
