/*
 * Connects C# to a Java helper on Android for runtime permissions, the app's settings page, toasts
 * and the share sheet. Each call reads a static "activity" field from the activity class and
 * passes it with its arguments to a static method on the helper class. Permission requests are
 * asynchronous. ArchAndroidLibsBridge forwards the request, and a later string message to
 * AndroidPermissionCallback is split into per-permission results. Results the user can no longer
 * be asked about are flagged, and all are handed to subscribers of a static event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ArchAndroidPermissions
{
    /// <summary>
    /// Holds the helper's int directly: -1, 0, 1 and 2 in declared order. An int outside that range
    /// casts to an unnamed value.
    /// </summary>
    public enum StatusResponse
    {
        PLATFORM_NOT_SUPPORTED = -1,
        PERMISSION_RESPONSE_GRANTED,
        PERMISSION_RESPONSE_PROVIDE_RATIONALE,
        PERMISSION_RESPONSE_CAN_REQUEST
    }
    
    /// <summary>
    /// Matches Android's PackageManager constants, where granted is 0 and denied is -1.
    /// </summary>
    public enum NativeAndroidPermissionStatus
    {
        PERMISSION_GRANTED,
        PERMISSION_DENIED = -1
    }
    
    public class PermissionGroups
    {
        public const string CALENDAR = "android.permission-group.CALENDAR";

        public const string CAMERA = "android.permission-group.CAMERA";

        public const string CONTACTS = "android.permission-group.CONTACTS";

        public const string LOCATION = "android.permission-group.LOCATION";

        public const string MICROPHONE = "android.permission-group.MICROPHONE";

        public const string PHONE = "android.permission-group.PHONE";

        public const string SENSORS = "android.permission-group.SENSORS";

        public const string SMS = "android.permission-group.SMS";

        public const string STORAGE = "android.permission-group.STORAGE";
    }

	public const string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";

	public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";

	public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

	public const string READ_CONTACTS = "android.permission.READ_CONTACTS";

	public const string ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";

	public const string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";

	public const string ACCESS_NETWORK_STATE = "android.permission.ACCESS_NETWORK_STATE";

	public const string ACCESS_WIFI_STATE = "android.permission.ACCESS_WIFI_STATE";

	public const string CAMERA = "android.permission.CAMERA";

	public const string GET_TASKS = "android.permission.GET_TASKS";

	public const string INTERNET = "android.permission.INTERNET";

	public const string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";

	public const string SEND_SMS = "android.permission.SEND_SMS";

    /// <summary>
    /// Reads the static "activity" field of the activity class. The class handle is disposed here,
    /// but the returned object is not.
    /// </summary>
    private AndroidJavaObject GetArchActivity()
    {
        using (var jb = new AndroidJavaClass("com.brinovan.utils.ArchUnityActivity"))
        {
            return jb.GetStatic<AndroidJavaObject>("activity");
        }
    }

    public StatusResponse GetAndroidPermissionStatus(string permission)
    {
        using (var unityInterface = new AndroidJavaClass("com.brinovan.utils.UnityInterface"))
        {
            // The helper's int is cast directly to StatusResponse with no range check.
            using (AndroidJavaObject activity = GetArchActivity())
            {
                return (StatusResponse)unityInterface.CallStatic<int>("getPermissionStatus", activity, permission);
            }
        }
    }

    public void RequestAndroidPermissions(string[] permissions)
    {
        using (var unityInterface = new AndroidJavaClass("com.brinovan.utils.UnityInterface"))
        {
            // Only starts the request and returns nothing. Outcomes come back as a string message.
            using (AndroidJavaObject activity = GetArchActivity())
            {
                unityInterface.CallStatic("requestPermission", activity, permissions);
            }
        }
    }

    /// <summary>
    /// The callback uses a false answer after a denial to mark NeverAskAgain.
    /// </summary>
    public bool GetAndroidShouldShowPermissionRationale(string permission)
    {
        using (AndroidJavaObject activity = GetArchActivity())
        using (var unityInterface = new AndroidJavaClass("com.brinovan.utils.UnityInterface"))
        {
            return unityInterface.CallStatic<bool>("shouldShowRequestPermissionRationale", activity, permission);
        }
    }
}

/// <summary>
/// JsonUtility fills public fields only. Permission and RawStatus come from the JSON, while
/// NeverAskAgain, a property, is set only by the callback.
/// </summary>
[Serializable]
public class AndroidPermissionRequestResult
{
    public string Permission;

    public int RawStatus;

    /// <summary>
    /// A RawStatus of 0 reads as granted and -1 as denied.
    /// </summary>
    public ArchAndroidPermissions.NativeAndroidPermissionStatus Status { get { return (ArchAndroidPermissions.NativeAndroidPermissionStatus)RawStatus; } }

    public bool NeverAskAgain { get; set; }
}

public class ArchAndroidLibsBridge : SingletonMonoBehaviour<ArchAndroidLibsBridge>
{
    public const string ROOT_ACTIVITY_NAME = "com.brinovan.utils.ArchUnityActivity";

    /// <summary>
    /// The class name for Android native access.
    /// </summary>
    public const string UNITY_INTERFACE_CLASSNAME = "com.brinovan.utils.UnityInterface";

    /// <summary>
    /// Static so subscribers do not need the instance. Handlers receive all results of one response
    /// at once.
    /// </summary>
    public static event Action<List<AndroidPermissionRequestResult>> OnAndroidPermissionCallback; 

    private ArchAndroidPermissions archAndroidPermissions;

    /// <summary>
    /// The permission methods below use this helper, so they need Awake to have run.
    /// </summary>
    private void Awake()
    {
        archAndroidPermissions = new ArchAndroidPermissions();
    }

    /// <summary>
    /// Clears every handler when the singleton goes away, so subscribers must register again with a
    /// new bridge.
    /// </summary>
    private void OnDestroy()
    {
        OnAndroidPermissionCallback = null;
    }

    public ArchAndroidPermissions.StatusResponse GetAndroidPermissionStatus(string permission)
    {
        return archAndroidPermissions.GetAndroidPermissionStatus(permission);
    }

    public void RequestAndroidPermissions(string[] permissions)
    {
        archAndroidPermissions.RequestAndroidPermissions(permissions);
    }

    /// <summary>
    /// The nested usings release the Java class and activity handles after each call. ShowToast and
    /// Share follow the same pattern.
    /// </summary>
    public void GotoAppSettings()
    {
        using (var jb = new AndroidJavaClass(ROOT_ACTIVITY_NAME))
        {
            using (var unityInterface = new AndroidJavaClass(UNITY_INTERFACE_CLASSNAME))
            {
                using (var activity = jb.GetStatic<AndroidJavaObject>("activity"))
                {
                    unityInterface.CallStatic("gotoAppSettings", activity);
                }
            }
        }
    }

    public enum ToastDuration
    {
        SHORT,
        LONG
    }

    public void ShowToast(string message, ToastDuration duration)
    {
        using (var jb = new AndroidJavaClass(ROOT_ACTIVITY_NAME))
        {
            using (var unityInterface = new AndroidJavaClass(UNITY_INTERFACE_CLASSNAME))
            {
                using (var activity = jb.GetStatic<AndroidJavaObject>("activity"))
                {
                    // The duration is passed as its int: SHORT is 0 and LONG is 1, matching
                    // Android's Toast length constants.
                    unityInterface.CallStatic("showToast", activity, message, (int)duration);
                }
            }
        }
    }

    public void Share(string handline, string subject, string text)
    {
        using (var jb = new AndroidJavaClass(ROOT_ACTIVITY_NAME))
        {
            using (var unityInterface = new AndroidJavaClass(UNITY_INTERFACE_CLASSNAME))
            {
                using (var activity = jb.GetStatic<AndroidJavaObject>("activity"))
                {
                    unityInterface.CallStatic("share", activity, handline, subject, text);
                }
            }
        }
    }


    /// <summary>
    /// Expects one JSON object per permission, separated by '|'. Example: "{CAMERA,-1}|{STORAGE,0}"
    /// yields two results. When no handler is attached, the message is only logged.
    /// </summary>
    public void AndroidPermissionCallback(string jsonMsg)
    {
        Debug.Log("ArchAndroidPermissions - Response received from requesting native permissions: " + jsonMsg);
        if (OnAndroidPermissionCallback != null)
        {
            List<AndroidPermissionRequestResult> requestResults = new List<AndroidPermissionRequestResult>();
            string[] jsonData = jsonMsg.Split(new char[1]{'|'});
            foreach (string json in jsonData)
            {
                AndroidPermissionRequestResult newResult = JsonUtility.FromJson<AndroidPermissionRequestResult>(json);

                // Only denied entries query the rationale. A denial with no rationale is marked
                // NeverAskAgain.
                if (newResult.Status == ArchAndroidPermissions.NativeAndroidPermissionStatus.PERMISSION_DENIED && !archAndroidPermissions.GetAndroidShouldShowPermissionRationale(newResult.Permission))
                {
                    newResult.NeverAskAgain = true;
                }

                requestResults.Add(newResult);
            }

            // Results are delivered in the order they appeared in the message.
            OnAndroidPermissionCallback(requestResults);
        }
    }
}
