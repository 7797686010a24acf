/*
 * ScriptableObject holding the bundle version, bundle identifiers and Android version code, all
 * hidden in the inspector.
 */
using UnityEngine;

public class RuntimePlayerSettingsInstance : ScriptableObject
{
	[HideInInspector]
	public string bundleVersion;

	[HideInInspector]
	public string bundleIdentifier;


	[HideInInspector]
	public int androidBundleVersionCode;


	[HideInInspector]
	public string iPhoneBundleIdentifier;
}
