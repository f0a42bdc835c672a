/*
 * Schedules and cancels local device notifications through DeviceNotifications, with one
 * persistent instance for every scene. The two reminder methods do nothing unless
 * SaveData.OpenPush is 1.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class PushManager : MonoBehaviour {

    public static PushManager instance;

	void Awake()
	{        
        // Keep only one instance across the scenes
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
	}

    /// <summary>
    /// tick is a DateTime tick count, in 100 ns units from the start of year 1.
    /// </summary>
    public void PushNotification(long tick)
    {
        if (SaveData.OpenPush == 1)
            Add(LanguageManager.GetText("pushaction"), LanguageManager.GetText("pushlivesfull"), new System.DateTime(tick));
    }

    public void BonusNotification()
    {
        if (SaveData.OpenPush == 1)
            Add(LanguageManager.GetText("pushaction"), LanguageManager.GetText("pushbonus"), System.DateTime.Now.AddDays(1));
    }

    /// <summary>
    /// Returns true when Schedule hands back a non-null result.
    /// </summary>
    public bool Add(string alterAction, string alterBody, System.DateTime fireDate)
    {
        return DeviceNotifications.Schedule(alterAction, alterBody, fireDate) != null;
    }

    public void Clear()
    {
        DeviceNotifications.CancelAll();
    }
}
