/*
 * Starts the installed application and then quits the launcher. After a one-second wait, Windows
 * runs the executable path directly. Other systems run two bash commands in the selected
 * installation folder: the first marks the executable as runnable and the second starts it without
 * waiting. Application.Quit runs right after, whether or not the start succeeded.
 */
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


        /// <summary>
        /// Enter is async void, so it returns to the state machine at the await, and the launch
        /// happens after the delay.
        /// </summary>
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

            // Both commands use only the name from GetExecutableFullName, which resolves against
            // WorkingDirectory, the selected installation folder.
            ExecuteProcessTerminal("chmod +x " + _installationDataModel.GetExecutableFullName());
            ExecuteProcessTerminal("./" + _installationDataModel.GetExecutableFullName(), false);
        }
        
        /// <summary>
        /// Ejecuta un comando en la terminal de linux
        /// </summary>
        /// <param name="argument">comando a ejecutar</param>
        /// <param name="waitForExit">false lo lanza sin esperar a que termine ni leer su salida</param>
        /// <returns>string con el output de la terminal</returns>
        private string ExecuteProcessTerminal(string argument, bool waitForExit = true)
        {
            try
            {
                Debug.Log("============== Start Executing [" + argument + "] ===============");
                // Wrapping the argument in double quotes after -c hands bash the whole command as
                // one string; standard output is redirected only when waiting, because it is read
                // only in that case.
                var info = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    UseShellExecute = false,
                    RedirectStandardError = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = waitForExit,
                    CreateNoWindow = true,
                    Arguments = " -c \"" + argument + " \"",
                    WorkingDirectory = _installationDataModel.SelectedInstallationFolder
                };

                using var proc = new Process {StartInfo = info};
                proc.Start();
                // When not waiting, an empty string is returned right after Start, and disposing
                // the Process object releases the handle without stopping the started program.
                if (!waitForExit) return string.Empty;
                // Output is read to the end before WaitForExit, so the child cannot block on a
                // full output pipe while this call waits for it.
                var output = proc.StandardOutput.ReadToEnd();

                Debug.Log(output);

                proc.WaitForExit();
                Debug.Log("============== End ===============");
                return output;
            }
            catch(System.Exception e)
            {
                // A failure is only logged and returns null; LaunchApplication ignores the result,
                // so Enter still goes on to quit.
                Debug.Log(e);
                return null;
            }
        }
    }
}
