// Stand-in for the GBNHZ ads SDK: there is no ad network here, so ad data is reported as not loaded, no ad is shown and no reward is granted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GBNHZinit : MonoBehaviour
{
    public string cloudAdsId;
    public static bool hasCheats;

    private static readonly List<Action<bool>> listeners = new List<Action<bool>>();
    private static bool reported;

    static GBNHZinit()
    {
        Engine.Resetting += () =>
        {
            listeners.Clear();
            reported = false;
            hasCheats = false;
        };
    }

    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (listener == null)
            return;
        if (reported)
            listener(false);
        else
            listeners.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        listeners.Remove(listener);
    }

    void Update()
    {
        if (reported)
            return;
        reported = true;
        Debug.Log("GBNHZinit: no ad network, ad data not loaded");
        Action<bool>[] told = listeners.ToArray();
        listeners.Clear();
        foreach (Action<bool> listener in told)
        {
            try
            {
                listener(false);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

public class GBNHZshow : MonoBehaviour
{
    private static GBNHZshow instance;

    public GameObject[] rewardButtons = new GameObject[0];

    public static GBNHZshow Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GBNHZshow>();
                if (instance == null)
                    instance = new GameObject("GBNHZshow").AddComponent<GBNHZshow>();
            }
            return instance;
        }
    }

    public void Show(string placement)
    {
        Debug.Log("GBNHZshow: no ad network, no ad shown for placement \"" + placement + "\"");
    }
}
