// Stand-in for the Android permissions plug-in (AndroidPermissionsManager, AndroidPermissionCallback):
// a plain device that keeps the granted names; a request grants each one and reports it granted.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    internal Action<string> onGranted, onDenied;

    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
    {
        this.onGranted = onGranted;
        this.onDenied = onDenied;
    }
}

public static class AndroidPermissionsManager
{
    internal static HashSet<string> granted = new HashSet<string>();

    public static bool IsPermissionGranted(string permissionName) => granted.Contains(permissionName);

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (var name in permissionNames)
        {
            granted.Add(name);
            callback.onGranted(name);
        }
    }
}
