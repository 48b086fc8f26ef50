using System;
using System.Collections.Generic;
using Data;
using Notifier.Interface;
using StateMachine.Implementations;
using StateMachine.States;
using Views.ViewData;

namespace Notifier.Implementation
{
    public class ViewsNotifier : INotify
    {
        private delegate void StateMachineEventHandler(EventArgs args);

        private IDictionary<Type, StateMachineEventHandler> _handlers;
        

        #region Events

        public event EventHandler OnCheckingConnection;
        public event EventHandler OnConnectionSuccess;
        public event EventHandler OnError;
        public event EventHandler OnGetAllHDDAvailableData;
        public event EventHandler OnCheckForRequirements;
        public event EventHandler OnShowRetryAdvice;
        public event EventHandler OnDownloadStarts;
        public event EventHandler OnDownloadProgress;
        public event EventHandler OnDownloadFinished;
        public event EventHandler OnLaunchingJallevia;
        public event EventHandler OnLaunchOutdatedJallevia;
        public event EventHandler OnDeepFreezeDetected;

        #endregion

        #region Handlers

        /// <summary>
        /// Mensaje para lanzar la vista de conectando
        /// </summary>
        /// <param name="args"></param>
        private void CheckConnection(EventArgs args)
        {
            OnCheckingConnection?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para lanzar mensaje de conexion exitosa
        /// </summary>
        /// <param name="args"></param>
        private void ConnectionSuccess(EventArgs args)
        {
            OnConnectionSuccess?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar error
        /// </summary>
        /// <param name="args"></param>
        private void Error(EventArgs args)
        {
            OnError?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar las unidades de almacenamiento disponibles
        /// en el dispositivo
        /// </summary>
        /// <param name="args"></param>
        private void ShowAllDrivesData(EventArgs args)
        {
            OnGetAllHDDAvailableData?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar si el dispositivo cumple los
        /// requisitos para instalar la applicacion
        /// </summary>
        /// <param name="args"></param>
        private void CheckRequirements(EventArgs args)
        {
            OnCheckForRequirements?.Invoke(this, args);
        }

        /// <summary>
        /// Mensja para mostrar vista de informacion de espacio 
        /// insuficiente <see cref="ShowRetryAdviceView" />
        /// </summary>
        /// <param name="args"></param>
        private void ShowRetryAdvice(EventArgs args)
        {
            OnShowRetryAdvice?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar la vista de descargando
        /// <see cref="DownloadingView" />
        /// </summary>
        /// <param name="args"></param>
        private void ShowDownloadingView(EventArgs args)
        {
            OnDownloadStarts?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar que se va a
        /// lanzar la aplicacion
        /// </summary>
        /// <param name="args"></param>
        private void LaunchJalleviaInfo(EventArgs args)
        {
            OnLaunchingJallevia?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar que se va a
        /// lanzar la version desactualizada de la aplicacion
        /// </summary>
        /// <param name="args"></param>
        private void LaunchOutdatedJallevia(EventArgs args)
        {
            OnLaunchOutdatedJallevia?.Invoke(this, args);
        }

        /// <summary>
        /// Mensaje para mostrar la vista de deep freeze detectado
        /// </summary>
        /// <param name="args"></param>
        private void DeepFreezeDetected(EventArgs args)
        {
            OnDeepFreezeDetected?.Invoke(this, args);
        }
        #endregion

        #region Public methods

        public ViewsNotifier()
        {
            InitializeHandlersDictionary();
        }

        public void Notify(AbstractBaseState state, EventArgs eventArgs)
        {
            Type type = state.GetType();
            
            if (_handlers.ContainsKey(type))
            {
                StateMachineEventHandler stateMachineHandler;

                _handlers.TryGetValue(type, out stateMachineHandler);

                if (stateMachineHandler != null)
                {
                    stateMachineHandler(eventArgs);
                }
            }
        }
        #endregion

        /// <summary>
        /// Inicializa la referencia del diccionario 
        /// y añade el typeof(IStateType) y el handler correspondiente
        /// Esto asocia el estado con el handler
        /// </summary>
        private void InitializeHandlersDictionary()
        {
            _handlers = new Dictionary<Type, StateMachineEventHandler>();
            _handlers.Add(typeof(CheckConnectionState), CheckConnection);
            _handlers.Add(typeof(CheckJalleviaInstallationState), ConnectionSuccess);
            _handlers.Add(typeof(GeneralErroState), Error);
            _handlers.Add(typeof(ShowAvailableHDDSState), ShowAllDrivesData);
            _handlers.Add(typeof(CheckAvailableSpaceForFreshInstallState), CheckRequirements);
            _handlers.Add(typeof(ShowRetryAdviceState), ShowRetryAdvice);
            _handlers.Add(typeof(DownloadFileState), ShowDownloadingView);
            _handlers.Add(typeof(LaunchJalleviaState), LaunchJalleviaInfo);
            _handlers.Add(typeof(LaunchOutdatedVersionState), LaunchOutdatedJallevia);
            _handlers.Add(typeof(DeepFreezeDetectedState), DeepFreezeDetected);
        }

        /// <summary>
        /// Envia el mensaje a la <see cref="JalleviaLauncherStateMachine.UserSelectedInstallationFolder" />
        /// </summary>
        /// <param name="selectedHddOptionInputData">drive o disco seleccionado</param>
        public void UserSelectedInstallationFolder(SelectedHddOptionInputData selectedHddOptionInputData)
        {
            JalleviaLauncherStateMachine.Instance.UserSelectedInstallationFolder(selectedHddOptionInputData);
        }

        public void DeepFreezeViewContinue()
        {
            JalleviaLauncherStateMachine.Instance.DeepFreezeViewContinue();
        }

        /// <summary>
        /// Envia el mensaje a la <see cref="JalleviaLauncherStateMachine.UserClickedRetryForEnoughSpaceButton" />
        /// </summary>
        public void UserClickedRetryForEnoughSpaceButton()
        {
            JalleviaLauncherStateMachine.Instance.UserClickedRetryForEnoughSpaceButton();
        }

        /// <summary>
        /// Muestra el progreso de la descarga
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="progressBarEventData"><see cref="ProgressBarEventData" /></param>
        public void UpdateDownloadProgress(object sender, EventArgs progressBarEventData)
        {
            OnDownloadProgress?.Invoke(this, progressBarEventData);
        }

        /// <summary>
        /// Muestra que se ha terminado de descargar
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="eventArgs">Args del mensaje</param>
        public void DownloadFinished(object sender, EventArgs eventArgs)
        {
            OnDownloadFinished?.Invoke(this, eventArgs);
        }
    }
}
