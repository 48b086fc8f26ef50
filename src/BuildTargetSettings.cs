/*
 * Asset holding per-target build branding: a B2B flag, plus an icon and an executable name for
 * each of the two targets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuildTargetSettings", menuName = "Build/Create build target settings", order = 1)]
public class BuildTargetSettings : ScriptableObject
{
	public bool IsB2B;
	[Header("Icons")]
	public Texture2D B2BIcon;
	public Texture2D B2CIcon;
	[Header("Executable names")]
	public string B2BExecutableName = "Allera Launcher";
	public string B2CExecutableName = "Jallevia Launcher";
}
