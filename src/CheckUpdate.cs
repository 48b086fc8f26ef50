/*
 * Runs local install checks. Start tests whether the OS description mentions 64-bit, then searches
 * Program Files on C: for directories of a fixed name on a worker thread and logs each hit. Other
 * coroutines handle the download steps. One reads the package size with a HEAD request and then
 * logs every drive's free space. Another downloads the package to a zip on D:, feeding progress to
 * the slider, and unzips it into a fresh temporary folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Checks the local machine: a 64-bit OS test, Jallevia folders under Program Files, drive free space,
/// and download then unpack of the package.
/// </summary>
public class CheckUpdate : MonoBehaviour
{
	private double _diskSpace;
	private double _remoteFileSize;
	[SerializeField] private Slider _downloadSlider;
	private DriveInfo[] _allDrives;

	public async void Start()
	{
		GetOSVersion();
		StartCoroutine(GetAllFolders());
	}

	private IEnumerator GetRemoteFileSize()
	{
		WebRequest req = HttpWebRequest.Create("https://downloads.example/1582014805/x64.zip");
		req.Method = "HEAD";
		yield return req;
		using (WebResponse resp = req.GetResponse())
		{
			var contentLength = resp.Headers.Get("Content-Length");
			// Converts bytes to megabytes with two decimals: a Content-Length of 52428800 gives
			// 50, and a missing header converts to 0.
			var fileSize = Math.Round((Convert.ToDouble(contentLength) / 1024.0) / 1024.0, 2);
			Debug.Log("File Size: " + contentLength);
			Debug.Log("File Size in MB: " + fileSize + "MB");
		}

		// The drive scan starts only after the size lookup has finished.
		StartCoroutine(CheckEnoughDiskSpace());
	}

	private IEnumerator CheckEnoughDiskSpace()
	{
		_allDrives = DriveInfo.GetDrives();

		for (int i = 0; i < _allDrives.Length; i++)
		{
			Debug.Log(String.Concat("Drive Name: ", _allDrives[i].Name, "\n" + "Volume label", _allDrives[i].VolumeLabel,
				"\n" + "Drice Free Space: ", _allDrives[i].AvailableFreeSpace, "\n"));
		}

		yield return null;
	}

	private bool GetOSVersion()
	{
		// Substring test on Unity's OS description; it is true when "64" appears anywhere in it.
		if (SystemInfo.operatingSystem.Contains("64"))
		{
			return true;
		}

		return false;
	}

	private IEnumerator DownloadFile()
	{
		using (var webRequest =
			new UnityWebRequest("https://downloads.example/1582014805/x64.zip", "GET"))
		{
			var savePath = Path.Combine(@"D:\\", "jallevia.zip");
			webRequest.downloadHandler = new DownloadHandlerFile(savePath);

			// Request and wait for the desired page.
			var asyncOperation = webRequest.SendWebRequest();
			// Waiting on the nested coroutine holds the error check below until the request is
			// done.
			yield return StartCoroutine(DownloadProgress(asyncOperation));
			if (webRequest.isNetworkError || webRequest.isHttpError)
			{
				Debug.LogError(webRequest.error);
			}
			else
			{
				Debug.Log("File successfully downloaded and saved to " + savePath);
				Unzip();
			}
		}
	}

	IEnumerator DownloadProgress(UnityWebRequestAsyncOperation asyncOperation)
	{
		while (!asyncOperation.isDone)
		{
			Debug.Log(asyncOperation.progress);
			// Progress runs from 0 to 1, so the slider range has to match for a full bar.
			_downloadSlider.value = asyncOperation.progress;
			yield return null;
		}
	}

	private void Unzip()
	{
		if (!File.Exists(@"D:\\jallevia.zip"))
		{
			Debug.LogError(@"D:\\jallevia.zipis not found!");
			Process.Start(Path.GetDirectoryName(@"D:\\jallevia.zip"));
			return;
		}

		// ExtractToDirectory throws when a target file already exists, so any earlier extraction
		// is deleted recursively first.
		if (Directory.Exists(@"D:\\Temp\Jallevia"))
		{
			Directory.Delete(@"D:\\Temp\Jallevia", true);
		}

		try
		{
			Directory.CreateDirectory(@"D:\\Temp\Jallevia");
			ZipFile.ExtractToDirectory(@"D:\\jallevia.zip", @"D:\\Temp\Jallevia");
		}
		catch (System.Exception e)
		{
			// Creation or extraction failures are only logged, and the method returns normally.
			Debug.LogError(e.Message);
		}
	}

	private IEnumerator GetAllFolders()
	{
		// Searches every level below Program Files for directories named Jallevia, off the main thread and
		// passing over the folders that cannot be read.
		Task<string[]> search = Task.Run(() => Directory.GetDirectories(@"C:\\Program Files", "Jallevia",
			new EnumerationOptions { RecurseSubdirectories = true, AttributesToSkip = 0 }));
		while (!search.IsCompleted) yield return null;
		// Result is read only after IsCompleted, so the main thread is never blocked; a faulted
		// search rethrows here.
		List<string> jalleviaDirectories = new List<string>(search.Result);

		jalleviaDirectories.ForEach((directory) =>
		{
			Debug.Log(directory);
		});

		yield return jalleviaDirectories;
	}

	private void GetRegistryKey()
	{
	}
}
