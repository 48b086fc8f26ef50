/*
 * Event args carrying the folder path the user confirmed, read-only after construction.
 */
using System;
using UnityEngine;

namespace Views.ViewData
{
	public class SelectedHddOptionInputData: EventArgs
	{
		public string SelectedHDDOption { get; }

		public SelectedHddOptionInputData(string selectedHddOption)
		{
			SelectedHDDOption = selectedHddOption;
		}
		
	}
}
