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

        // Only the surviving object reaches this point. Duplicates return before it.
        instance = this;
	}

    public void PushNotification(long tick)
    {
    }

    public void BonusNotification()
    {
    }

    public bool Add(string alterAction, string alterBody, System.DateTime fireDate)
    {
        return false;
    }

    public void Clear()
    {
    }
}
