/*
 * Runs the launcher's jobs end to end through Launch. Each test sets up packages on the server,
 * the compatible-version list, an earlier installation or build settings, and then calls Start. It
 * reads the result from the console screen with Shows, Showed, Quits and Started. Some tests skip
 * ahead by handing a fresh InstallationDataModel to the state machine with ChangeState. A proxy on
 * port 5079 is used where the tests expect requests to fail. Each Launch clears the server folder
 * and restores settings, environment and temp files on Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Data;
using StateMachine.Implementations;
using StateMachine.States;
using UnityEngine;
using Xunit;

/// <summary>
/// The launcher's jobs, each run through the example's scene as a user runs it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// These texts are shared by several tests; they are compared by substring against the screen.
    /// </summary>
    private const string NoConnection = "No hay conexión a internet";
    private const string LaunchingOutdated = "No se ha podido comprobar la última versión de la aplicación, se va a ejecutar la versión instalada...";

    /// <summary>
    /// A valid settings file shows the connection check. Writing "{" gives malformed JSON, so
    /// loading fails and the restart message appears.
    /// </summary>
    [Fact]
    public void Start_ShowsTheConnectionCheck_OrAnErrorWhenTheBuildSettingsFailToLoad()
    {
        using (var launch = new Launch())
        {
            launch.Start();
            Assert.True(launch.Shows("Comprobando conexión"), Player.Screen);
        }

        using var broken = new Launch();
        broken.BuildSettings("{");
        broken.Start();
        Assert.True(broken.Shows("Ha surgido un error vuelve a iniciar el launcher"), Player.Screen);
    }

    [Fact]
    public void ConnectionCheck_TriesThreeTimesThenShowsTheError_AndGoesOnWhenALaterTryGetsThrough()
    {
        using (var launch = new Launch())
        {
            // Pointing the proxy at port 5079 makes every connection try fail, so the error path
            // is the only outcome.
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:5079");
            var clock = Stopwatch.StartNew();
            launch.Start();

            Assert.True(launch.Shows(NoConnection), Player.Screen);
            // The test expects three tries with two-second gaps before the error, so at least six
            // seconds pass.
            Assert.True(clock.Elapsed.TotalSeconds >= 6, "three tries, two seconds apart");
        }

        using var later = new Launch();
        later.Package("1.0.0");
        WebRequest.DefaultWebProxy = new WebProxy("http://localhost:5079");
        var firstTry = Stopwatch.StartNew();
        later.Start();
        // Waiting three seconds lets the first try fail, at two seconds, before the proxy points
        // back at the server. The later try must then succeed, and the connection error must never
        // reach the screen.
        Assert.True(later.Until(() => firstTry.Elapsed.TotalSeconds >= 3), "the first try fails at two seconds");
        WebRequest.DefaultWebProxy = new WebProxy(LauncherServer.Url);

        Assert.True(later.Shows("[Select]"), Player.Screen);
        Assert.False(later.Showed(NoConnection));
    }

    /// <summary>
    /// Debian 1.9.0 and 1.10.0 are published beside a higher Windows 64 build. The expected pick is
    /// 1.10.0: versions compare by number, not text, and other architectures are ignored.
    /// </summary>
    [Fact]
    public void NewestVersion_IsTheHighestDebianBuild_AndARequestErrorEndsInTheErrorView()
    {
        using var launch = new Launch();
        launch.Package("1.9.0");
        launch.Package("1.10.0");
        launch.Package("3.0.0", architecture: "Windows 64");
        WebRequest.DefaultWebProxy = new WebProxy("http://localhost:5079");
        launch.Start();
        var model = new InstallationDataModel();
        JalleviaLauncherStateMachine.Instance.ChangeState(new GetVersionFromServerState(model), EventArgs.Empty);

        Assert.True(launch.Until(() => model.ServerVersion != null));
        Assert.Equal("1.10.0", model.ServerVersion);
        // The download URL is built from the variant, architecture and chosen version.
        Assert.Equal("http://localhost:5080/packages/b2c/Debian/1.10.0.zip", model.GetURLAddress());

        // With no packages published, the version request gets a 404, and its status line must
        // show in the error view.
        using var failing = new Launch();
        failing.Start();
        Assert.True(failing.Shows("HTTP/1.1 404 Not Found"), Player.Screen);
    }

    [Fact]
    public void FreshInstall_InstallsIntoThePickedFolderAndStartsTheApp()
    {
        using var launch = new Launch();
        launch.Package("1.0.0");
        string apps = Directory.CreateDirectory(Path.Combine(launch.Folder, "apps")).FullName;
        launch.Start();
        // The default install folder is Jallevia under the user's home.
        Assert.True(launch.Shows("Folder=" + Path.Combine(launch.Home, "Jallevia")), Player.Screen);

        Player.Type("Browse");
        // An empty line cancels the folder panel, which then returns no folder. The one-second
        // check expects the field to be left unchanged.
        Player.Type("");
        Assert.False(launch.Shows("Folder=" + apps, 1), "a cancelled panel keeps the field");
        Player.Type("Browse");
        Player.Type(Path.Combine(apps, "MyJallevia"));
        // The trailing newline makes the match exact: a picked path already ending in Jallevia, as
        // MyJallevia does, is kept as typed. Picking plain apps gets Jallevia added below it.
        Assert.True(launch.Shows("Folder=" + Path.Combine(apps, "MyJallevia") + "\n"), Player.Screen);
        Player.Type("Browse");
        Player.Type(apps);
        Assert.True(launch.Shows("Folder=" + Path.Combine(apps, "Jallevia")), Player.Screen);
        Player.Type("Select");

        // After Select the launcher should check requirements, show progress and start the app,
        // then quit. It must save the folder and version, and remove the downloaded zip from the
        // temp folder.
        Assert.True(launch.Quits(), Player.Screen);
        Assert.True(launch.Showed("Comprobando requisitos"));
        Assert.True(launch.Showed("Progress "));
        Assert.True(launch.Showed("Iniciando Jallevia"));
        Assert.True(launch.Started("Jallevia 1.0.0 started"));
        Assert.Equal(Path.Combine(apps, "Jallevia"), PlayerPrefs.GetString("Installation_Folder"));
        Assert.Equal("1.0.0", PlayerPrefs.GetString("Installed_version"));
        Assert.False(File.Exists(Path.Combine(launch.Temp, "jallevia.zip")));
    }

    [Fact]
    public void FreshInstall_ShowsTheErrorWhenTheDownloadOrTheUnzipFails()
    {
        using (var launch = new Launch())
        {
            launch.Package("1.0.0");
            launch.Start();
            Assert.True(launch.Shows("[Select]"), Player.Screen);
            var model = new InstallationDataModel();
            // Version 9.9.9 is never published, so the download fails. The state is entered
            // directly with the URL and folder already set.
            model.SetDownloadURL(LauncherServer.Url + "/packages/b2c/Debian/9.9.9.zip");
            model.SetSelectedOption(Path.Combine(launch.Home, "Jallevia"));
            JalleviaLauncherStateMachine.Instance.ChangeState(new DownloadFileState(model), EventArgs.Empty);
            Assert.True(launch.Shows("Error descargando el archivo"), Player.Screen);
        }

        using var broken = new Launch();
        // A file that is not a zip passes the download but fails the unzip, and no installed
        // version may be saved.
        broken.BrokenPackage("1.0.0");
        broken.Start();
        Assert.True(broken.Shows("[Select]"), Player.Screen);
        Player.Type("Select");
        Assert.True(broken.Shows("Error descomprimiendo el archivo"), Player.Screen);
        Assert.Equal("", PlayerPrefs.GetString("Installed_version"));
    }

    [Fact]
    public void NotEnoughSpace_AdvisesRetryTwiceThenShowsTheError_AndAnUnwritableFolderShowsThePermissionsError()
    {
        using var launch = new Launch();
        launch.HugePackage("1.0.0");
        launch.Start();
        // HugePackage is one byte larger than the free space. The first two Selects offer Retry;
        // the third ends in the message to contact an administrator.
        for (int attempt = 0; attempt < 2; attempt++)
        {
            Assert.True(launch.Shows("[Select]"), Player.Screen);
            Player.Type("Select");
            Assert.True(launch.Shows("[Retry]"), Player.Screen);
            Player.Type("Retry");
        }

        Assert.True(launch.Shows("[Select]"), Player.Screen);
        Player.Type("Select");
        Assert.True(launch.Shows("Contacta con un administrador para liberar espacio y vuelve a intentarlo"), Player.Screen);

        using var unwritable = new Launch();
        unwritable.Package("1.0.0");
        string file = Path.Combine(unwritable.Folder, "file");
        File.WriteAllText(file, "");
        unwritable.Start();
        Assert.True(unwritable.Shows("[Select]"), Player.Screen);
        // A folder below a regular file cannot be created, so installing there must report a
        // permissions error.
        Player.Type("Folder=" + Path.Combine(file, "Jallevia"));
        Player.Type("Select");
        Assert.True(unwritable.Shows("Error de permisos"), Player.Screen);

        using var writableParent = new Launch();
        writableParent.Package("1.0.0");
        writableParent.Start();
        Assert.True(writableParent.Shows("[Select]"), Player.Screen);
        // The test expects /proc to be refused as an install folder as well.
        Player.Type("Folder=/proc");
        Player.Type("Select");
        Assert.True(writableParent.Shows("Error de permisos"), Player.Screen);
    }

    [Fact]
    public void InstalledCompatibleVersion_Starts_AndTheLauncherQuitsWhileTheAppRuns()
    {
        using var launch = new Launch();
        string folder = launch.Installed("1.0.0");
        // The appended sleep keeps the app running for five seconds. Quitting in under four proves
        // the launcher does not wait for it.
        File.AppendAllText(Path.Combine(folder, "jallevia.x86_64"), "sleep 5\n");
        launch.Compatible("1.0.0");
        launch.Start();

        Assert.True(launch.Shows("Iniciando Jallevia"), Player.Screen);
        var clock = Stopwatch.StartNew();
        Assert.True(launch.Quits(), Player.Screen);
        Assert.True(clock.Elapsed.TotalSeconds < 4, "the launcher waited for the app");
        Assert.True(launch.Showed("Comprobando versiones instaladas"));
        Assert.True(launch.Started("Jallevia 1.0.0 started"));
    }

    [Fact]
    public void Update_ReplacesTheInstallation_OrStartsTheInstalledOneWithoutSpace()
    {
        using var launch = new Launch();
        string folder = launch.Installed("1.0.0");
        // old.txt exists only in the old installation, so its absence after the update shows the
        // folder was replaced, not merged.
        File.WriteAllText(Path.Combine(folder, "old.txt"), "");
        launch.Package("1.1.0");
        launch.Compatible("1.0.0", "1.1.0");
        launch.Start();

        Assert.True(launch.Quits(), Player.Screen);
        Assert.True(launch.Showed("Se está descargando una nueva versión de jallevia"));
        Assert.False(File.Exists(Path.Combine(folder, "old.txt")));
        Assert.Equal("1.1.0", PlayerPrefs.GetString("Installed_version"));
        Assert.True(launch.Started("Jallevia 1.1.0 started"));

        using var full = new Launch();
        full.Installed("1.0.0");
        // With an update too large for the disk, the installed 1.0.0 must start instead.
        full.HugePackage("1.1.0");
        full.Compatible("1.0.0", "1.1.0");
        full.Start();
        Assert.True(full.Quits(), Player.Screen);
        Assert.True(full.Showed("No se dispone de espacio suficiente para hacer la actualización, se va a ejecutar la versión instalada..."));
        Assert.True(full.Started("Jallevia 1.0.0 started"));

        using var locked = new Launch();
        string lockedFile = Path.Combine(locked.Installed("1.0.0"), "locked.txt");
        File.WriteAllText(lockedFile, "");
        // chattr +i makes the file immutable, so removing the old installation fails and the saved
        // version stays 1.0.0.
        Process.Start("chattr", new[] { "+i", lockedFile }).WaitForExit();
        try
        {
            locked.Package("1.1.0");
            locked.Compatible("1.0.0", "1.1.0");
            locked.Start();
            Assert.True(locked.Shows("Error borrando la instalación anterior"), Player.Screen);
            Assert.Equal("1.0.0", PlayerPrefs.GetString("Installed_version"));
        }
        finally
        {
            // The flag is cleared even on failure so Dispose can delete the test folder.
            Process.Start("chattr", new[] { "-i", lockedFile }).WaitForExit();
        }
    }

    [Fact]
    public void IncompatibleVersions_StartTheInstalledOne_OrShowTheError()
    {
        using (var launch = new Launch())
        {
            // The newest server build, 1.1.0, is missing from the compatible list while the
            // installed 1.0.0 is on it. The installed version must start with the outdated notice.
            launch.Installed("1.0.0");
            launch.Package("1.1.0");
            launch.Compatible("1.0.0");
            launch.Start();
            Assert.True(launch.Quits(), Player.Screen);
            Assert.True(launch.Showed(LaunchingOutdated));
            Assert.True(launch.Started("Jallevia 1.0.0 started"));
        }

        // A new Launch empties the server folder, so there are no packages and no compatible list.
        // The installed version must still start.
        using (var launch = new Launch())
        {
            launch.Installed("1.0.0");
            launch.Start();
            Assert.True(launch.Quits(), Player.Screen);
            Assert.True(launch.Showed(LaunchingOutdated));
            Assert.True(launch.Started("Jallevia 1.0.0 started"));
        }

        using (var launch = new Launch())
        {
            // An installed version missing from the compatible list leads to the
            // incompatible-version error instead.
            launch.Installed("1.1.0");
            launch.Compatible("1.0.0");
            launch.Start();
            Assert.True(launch.Shows("Versión incompatible llama a Allera"), Player.Screen);
        }
    }

    [Fact]
    public void DeepFreeze_ShowsItsViewAndContinuesToTheStateItHolds()
    {
        using var launch = new Launch();
        WebRequest.DefaultWebProxy = new WebProxy("http://localhost:5079");
        launch.Start();
        // The model marks Deep Freeze as running on a fresh install. The Deep Freeze view shows
        // first, and Continue leads to the folder choice.
        var model = new InstallationDataModel { IsDeepFreezeRunning = true, IsFreshInstall = true };
        JalleviaLauncherStateMachine.Instance.ChangeState(new GetAvailableDrivesState(model), EventArgs.Empty);

        Assert.True(launch.Shows("[Continue]"), Player.Screen);
        Player.Type("Continue");
        Assert.True(launch.Shows("Folder=" + Path.Combine(launch.Home, "Jallevia")), Player.Screen);
    }

    [Fact]
    public void B2BBuild_InstallsAndStartsAllera()
    {
        using var launch = new Launch();
        // The B2B build setting switches the app to Allera and its package variant. Only the b2b
        // 2.0.0 package is expected to be installed and started, under HOME/Allera.
        launch.BuildSettings("{\"IsB2B\": true}");
        launch.Package("1.0.0");
        launch.Package("2.0.0", "b2b");
        launch.Start();

        Assert.True(launch.Shows("Folder=" + Path.Combine(launch.Home, "Allera")), Player.Screen);
        Player.Type("Select");
        Assert.True(launch.Quits(), Player.Screen);
        Assert.True(launch.Showed("Iniciando Allera"));
        Assert.True(launch.Started("Allera 2.0.0 started"));
        Assert.True(File.Exists(Path.Combine(launch.Home, "Allera", "allera.x86_64")));
    }
}
