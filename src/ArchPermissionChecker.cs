/*
 * Requests the Android GET_ACCOUNTS permission and reports the outcome through a stored callback.
 * AskPermission_Accounts saves the callback and starts the request. The answer arrives through the
 * bridge's OnAndroidPermissionCallback event, which this object subscribes to on awake and leaves
 * on destroy. DontDestroyOnLoad keeps the object, and so the subscription, across scene loads.
 */
using System;
using System.Collections.Generic;

public class ArchPermissionChecker : SingletonMonoBehaviour<ArchPermissionChecker>
{
    /// <summary>
    /// Holds only the latest requester. A second AskPermission_Accounts before the first answer
    /// replaces it, and it is not cleared after being invoked.
    /// </summary>
    public Action<bool> callback;
    
    protected override void OnAwakeSingleton()
    {
        DontDestroyOnLoad(gameObject);
        ArchAndroidLibsBridge.OnAndroidPermissionCallback += OnPermissionCallback;
    }

    protected override void OnDestroySingleton()
    {
        ArchAndroidLibsBridge.OnAndroidPermissionCallback -= OnPermissionCallback;
    }
    
    public void OnPermissionCallback(List<AndroidPermissionRequestResult> requestResults)
    {
        ArchLogger.Debug("OnPermissionCallback");
        if (callback == null)
        {
            ArchLogger.Debug("callback is null");
            return;
        }

        // An empty result list counts as a refusal.
        if (requestResults.Count == 0)
        {
            ArchLogger.Debug("result is zeor");
            callback(false);
            return;
        }

        // Only the first result is checked, which matches the single permission that
        // AskPermission_Accounts requests.
        var result = requestResults[0];
        if (result.Status == ArchAndroidPermissions.NativeAndroidPermissionStatus.PERMISSION_GRANTED)
        {
            ArchLogger.Debug("permission success");
            callback(true);
            return;
        }

        ArchLogger.Debug("permission failed");
        callback(false);
    }
    
    public bool HasPermission_Accounts()
    {
        var ret = ArchAndroidLibsBridge.Instance.GetAndroidPermissionStatus("android.permission.GET_ACCOUNTS");
        if (ret == ArchAndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
        {
            ArchLogger.Debug("has permission");
            return true;
        }

        ArchLogger.Debug("no permission");
        return false;
    }
    
    public void AskPermission_Accounts(Action<bool> callback)
    {
        this.callback = callback;
        
        ArchLogger.Debug("ask permission");
        ArchAndroidLibsBridge.Instance.RequestAndroidPermissions(new string[] { "android.permission.GET_ACCOUNTS" });
    }
}
