/*
 * Checks on Android whether write access to external storage is granted and, if not, requests both
 * the write and read storage permissions, logging whether they were granted or denied. One lazily
 * created instance is reached through Instance, and other platforms skip the request.
 */
using UnityEngine;

public class AndroidPermissionsUsage
{
	static AndroidPermissionsUsage _instance;

	public static AndroidPermissionsUsage Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new AndroidPermissionsUsage();
			}

			return _instance;
		}
	}

	string[] permissionNames = { WRITE_STORAGE_PERMISSION, READ_STORAGE_PERMISSION };
	const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
	const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

	private AndroidPermissionsUsage()
	{}

	public void InitiatePermissionsUsage()
	{
		if(!CheckPermissions())
		{
			AskForGrantPermissions();
		}
	}

	private bool CheckPermissions()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return true;
		}
			
		// Only the write permission is checked.
		return AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION);
	}

	private void AskForGrantPermissions()
	{
		// Both callbacks only log.
		AndroidPermissionsManager.RequestPermission(permissionNames, new AndroidPermissionCallback(
			grantedPermission => Debug.Log("permissions granted"),
			deniedPermission => Debug.Log("permissions denied")));
	}
}
