// Stand-in of the launcher server, which can't be had here. It serves the folder named on its command line:
//   <folder>/<variant>/<architecture>/<version>.zip    one package (variant b2c or b2b; architecture
//                                                       "Windows 64", "Windows 32" or "Debian")
//   <folder>/<variant>/<architecture>/<version>/        a package as a folder, zipped when asked for
//   <folder>/compatible_versions.txt                   the compatible versions, one a line
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class LauncherServer
{
    public const string Url = "http://localhost:5080";

    public static void Main(string[] args)
    {
        Build(args.Length > 0 ? args[0] : ".").Run();
    }

    public static WebApplication Build(string folder)
    {
        folder = Path.GetFullPath(folder);
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        WebApplication app = builder.Build();
        app.Urls.Add(Url);

        // Also the answer to the launcher's connection check, which reaches this server as its HTTP proxy.
        app.MapGet("/", () => "Launcher server stand-in");

        app.MapGet("/api/version/{variant}", (string variant) =>
        {
            string variantFolder = Path.Combine(folder, variant);
            if (!Directory.Exists(variantFolder)) return Results.NotFound();

            var packages =
                from architecture in Directory.GetDirectories(variantFolder)
                from package in Directory.GetFileSystemEntries(architecture)
                let version = Path.GetFileName(package).Replace(".zip", "")
                select new
                {
                    url = $"{Url}/packages/{variant}/{Uri.EscapeDataString(Path.GetFileName(architecture))}/{version}.zip",
                    architecture = Path.GetFileName(architecture),
                    version
                };
            return Results.Json(new { compatible_version = packages.ToArray() });
        });

        app.MapPost("/api/version/getAll", () =>
        {
            string list = Path.Combine(folder, "compatible_versions.txt");
            if (!File.Exists(list)) return Results.NotFound();
            return Results.Json(new { app = File.ReadAllLines(list).Where(line => line.Trim() != "").ToArray() });
        });

        app.MapMethods("/packages/{variant}/{architecture}/{version}.zip", new[] { "GET", "HEAD" },
            async (HttpContext context, string variant, string architecture, string version) =>
            {
                string package = Path.Combine(folder, variant, architecture, version);
                if (Directory.Exists(package))
                {
                    string zip = Path.Combine(Path.GetTempPath(), $"launcher-server-{variant}-{architecture}-{version}.zip");
                    File.Delete(zip);
                    ZipFile.CreateFromDirectory(package, zip);
                    package = zip;
                }
                else
                {
                    package += ".zip";
                }

                if (!File.Exists(package))
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return;
                }

                context.Response.ContentType = "application/zip";
                context.Response.ContentLength = new FileInfo(package).Length;
                if (HttpMethods.IsGet(context.Request.Method)) await context.Response.SendFileAsync(package);
            });

        return app;
    }
}
