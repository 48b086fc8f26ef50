/*
 * Screen where the user confirms an install folder. The field is prefilled from
 * AvailableInstallationFolders and can be replaced through a folder picker. On confirm, the
 * field's current text is sent as SelectedHddOptionInputData.
 */
using System;
using DefaultNamespace;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Views.ViewData;

namespace Views
{
	public class SelectHDDView : AbstractView
	{
		[SerializeField] private InputField _inputField;
		[SerializeField] private Button _selectButton;
		[SerializeField] private Button _browseButton;
		
		private bool _isB2b;
		
		public event EventHandler OnSelectHDDButtonPressed;

		public void SetHDDToSelect(AvailableInstallationFolders availableInstallationFolders)
		{
			_inputField.text = availableInstallationFolders.Folder;
			// Stored for BuildPath; until this runs it stays false, and the B2C folder name is
			// appended.
			_isB2b = availableInstallationFolders.IsB2BLauncher;
		}
		
		void Awake()
		{
			_selectButton.onClick.AddListener(ButtonPressed);
			_browseButton.onClick.AddListener(BrowseButtonPressed);
		}

		private void BrowseButtonPressed()
		{
			string path = FileBrowserWrapper.OpenFolderPanel("Selecciona la ruta de instalación");

			if (string.IsNullOrEmpty(path))
			{
				// An empty path means the picker was cancelled, so the field keeps its text.
				return;
			}

			_inputField.text = BuildPath(path);
		}

		private string BuildPath(string path)
		{
			string fullPath = path;
			string directoryName = new System.IO.DirectoryInfo(path).Name;
			string installationFolder = _isB2b ? Utils.TextConstants.INSTALLATION_FOLDER_B2B : Utils.TextConstants.INSTALLATION_FOLDER_B2C;

			// A case-sensitive substring test: "D:\Apps" becomes "D:\Apps\Jallevia", while
			// "D:\MyJallevia" is kept as it is.
			if (!directoryName.Contains(installationFolder))
			{
				fullPath += System.IO.Path.DirectorySeparatorChar + installationFolder;
			}

			return fullPath;
		}

		void ButtonPressed()
		{
			// Sends the text as it stands, with no path check or BuildPath step.
			SelectedHddOptionInputData data = new SelectedHddOptionInputData(_inputField.text);
			OnSelectHDDButtonPressed?.Invoke(this, data);
		}
	}
}
