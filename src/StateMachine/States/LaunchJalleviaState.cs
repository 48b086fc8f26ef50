using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace StateMachine.States
{
    public class LaunchJalleviaState : AbstractBaseState
    {
        public LaunchJalleviaState(Data.IDataModel installationDataModel) : base(installationDataModel)
        {
        }


        public override async void Enter()
        {
            await Task.Delay(1000);
            LaunchApplication();
            Application.Quit();
        }
        
        /// <summary>
        /// Lanza la aplicacion con el ejecutable
        /// y con permisos de ejecucion
        /// </summary>
        private void LaunchApplication()
        {
            if (SystemInfo.operatingSystemFamily.Equals(OperatingSystemFamily.Windows))
            {
                Process.Start(_installationDataModel.GetExecutablePath());
                return;
            }

            ExecuteProcessTerminal("chmod +x " + _installationDataModel.GetExecutableFullName());
            ExecuteProcessTerminal("./" + _installationDataModel.GetExecutableFullName());
        }
        
        /// <summary>
        /// Ejecuta un comando en la terminal de linux
        /// </summary>
        /// <param name="argument">comando a ejecutar</param>
        /// <returns>string con el output de la terminal</returns>
        private string ExecuteProcessTerminal(string argument)
        {
            try
            {
                Debug.Log("============== Start Executing [" + argument + "] ===============");
                var info = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    Arguments = " -c \"" + argument + " \"",
                    WorkingDirectory = _installationDataModel.SelectedInstallationFolder
                };

                var proc = new Process {StartInfo = info};
                proc.Start();
                var logwarn = proc.StandardOutput.ReadToEnd();

                Debug.Log(logwarn);

                proc.WaitForExit();
                Debug.Log("============== End ===============");
                return logwarn;
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
                return null;
            }
        }
    }
}
