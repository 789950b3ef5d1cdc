/*
 * Keeps a clock that follows a time server rather than the device. A single persistent instance
 * starts a sync on Start. TimeSynCoroutine fetches a seconds timestamp and passes it to
 * TimeSynComplete, while Update gives up after 10 seconds by calling the same method with failure.
 * On success, the server time and the realtime of the response become the base from which Now and
 * UtcNow count forward, and the player's daily records older than last month are pruned. Until a
 * sync succeeds, Now falls back to the device clock.
 */
using Assets.Scripts.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour {
    const string ntpServer = "http://timeserver.example/time";
    /// <summary>
    /// Set by the first instance to wake; later copies destroy their own GameObject, so one manager
    /// survives scene loads.
    /// </summary>
    public static TimeManager Init;

    bool startSync = false;
    float baseRealTime = 0;
    /// <summary>
    /// True only after a successful sync, while SyncComplete turns true after any outcome,
    /// including the timeout.
    /// </summary>
    public bool Sync { get; private set; }

    [HideInInspector]
    public bool SyncComplete = false;

    DateTime NetTimeNow = DateTime.Now;

    float syncWaitTime = 0;

    void Awake()
    {
        if(Init == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Init = this;
        }else if(Init != this)
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
        StartTimeSync();
    }

    /// <summary>
    /// Resets both flags and the timeout counter before starting a new request; a coroutine from an
    /// earlier call is not stopped and may still report.
    /// </summary>
    public void StartTimeSync() {
        startSync = true;
        syncWaitTime = 0;
        Sync = false;
        SyncComplete = false;
        StartCoroutine(TimeSynCoroutine(TimeSynComplete));
    }

    void Update()
    {
        if (startSync && !SyncComplete)
        {
            syncWaitTime += Time.deltaTime;
            // After 10 seconds of frame time the sync is marked done without success; a response
            // arriving later still calls TimeSynComplete and can still set Sync.
            if(syncWaitTime >= 10)
            {
                TimeSynComplete(false, DateTime.Now);
            }
        }
    }

    void TimeSynComplete(bool success,DateTime time)
    {
        SyncComplete = true;
        if (!success)
            return;

        Sync = true;
        Debug.Log(time.ToString());
        NetTimeNow = time;
        // First day of the previous month: server time in March gives February 1, and day keys
        // whose ticks fall before it are removed below.
        DateTime LastMonth = new DateTime(NetTimeNow.Year, NetTimeNow.Month, 1).AddMonths(-1);
        long LastMonthTick = LastMonth.Date.Ticks;

        List<long> RemoveKeys = new List<long>();

        foreach (KeyValuePair<long, int> value in PlayerData.Instance.DayDailyInfoDic)
        {
            if(value.Key < LastMonthTick)
            {
                RemoveKeys.Add(value.Key);
            }
        }

        for (int i = 0; i < RemoveKeys.Count; i++)
        {
            PlayerData.Instance.DayDailyInfoDic.Remove(RemoveKeys[i]);
        }
        
        List<string> RemoveMonthKey = new List<string>();
        var YearStr = NetTimeNow.Year.ToString();

        foreach(KeyValuePair<string, int> value in PlayerData.Instance.MonthDailyInfoDic)
        {
            // Month keys are matched by year prefix, so only months of the current year and last
            // month (in January, December of last year) survive, as the day records do.
            if(!value.Key.StartsWith(YearStr) && value.Key != string.Format("{0}{1}", LastMonth.Year, LastMonth.Month))
            {
                RemoveMonthKey.Add(value.Key);
            }
        }

        for (int i = 0; i < RemoveMonthKey.Count; i++)
        {
            PlayerData.Instance.MonthDailyInfoDic.Remove(RemoveMonthKey[i]);
        }
    }

    IEnumerator TimeSynCoroutine(Action<bool, DateTime> callback) {
        WWW www = new WWW(ntpServer);
        yield return www;
        if(string.IsNullOrEmpty(www.error))
        {
            // The server body is read as whole seconds since 1970-01-01 UTC and turned into local
            // time, as DateTime.Now gives it; anything that fails to parse goes through the failure
            // path.
            var dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            try
            {
                var serverTimestamp = long.Parse(www.text);
                dateTime = dateTime.AddSeconds(serverTimestamp).ToLocalTime();
                baseRealTime = Time.realtimeSinceStartup;

                if (callback != null)
                    callback(true, dateTime);
            }
            catch
            {
                if (callback != null)
                    callback(false, DateTime.UtcNow);
            }
            
            
        }else
        {
            if (callback != null)
                callback(false, DateTime.UtcNow);
        }
        www.Dispose();
    }

    public DateTime Now()
    {
        if (Sync)
        {
            try
            {
                // Elapsed realtime since the response is added to the server time, so the clock
                // keeps running between syncs; an out-of-range result falls back to the device
                // time.
                return NetTimeNow.AddSeconds(Time.realtimeSinceStartup - baseRealTime);
            }
            catch
            {
                return DateTime.Now;
            }

        }
        else
            return DateTime.Now;
    }

    public DateTime UtcNow()
    {
        // BaseUtcOffset is read as a tick count and subtracted from the local-based Now.
        return Now() - TimeSpan.FromTicks(CommonSetting.Instance.BaseUtcOffset);
    }
}
