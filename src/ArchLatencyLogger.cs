/*
 * Measures request round-trip times. Save stamps a request id with Time.realtimeSinceStartup.
 * Check, called later with the same id, removes that stamp, sorts the elapsed time into a bucket
 * and sends it to Fabric Answers as a Latency event. Both entry points catch and log their own
 * exceptions. Ids are matched through one static dictionary, so a Check without an earlier Save
 * does nothing, and an id that is saved but never checked stays in the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ArchLatencyLogger {
    public static long id = 0;
    public static float startingTime = 0;

    private static readonly Dictionary<long, float> sendTimeMap = new Dictionary<long, float>();

    #region ArchLogger interfaces    
    public static void Save(long rid) {
        try {
            // Saving the same rid again overwrites the earlier time, so latency is measured from
            // the latest send.
            sendTimeMap[rid] = Time.realtimeSinceStartup;
        }
        catch (Exception e) {
            ArchLogger.Exception(e);
        }
    }

    public static void Check(long rid) {
        try {
            _Check(rid);
        }
        catch (Exception e) {
            ArchLogger.Exception(e);
        }
    }
    #endregion ArchLogger interfaces

    #region Business logic
    /// <summary>
    /// Read once when the class is initialized. It names the attribute keys, so each system
    /// language gets its own Section_ and Latency_ keys.
    /// </summary>
    static readonly string systemLanguage = Application.systemLanguage.ToString();
    private static void _Check(long rid) {
        float preTime;
        if (!sendTimeMap.TryGetValue(rid, out preTime)) {
            return;
        }

        // Remove rid from sendTimeMap
        sendTimeMap.Remove(rid);

        // measure latency
        float diff = Time.realtimeSinceStartup - preTime;

        // 구간별 latency
        string section = "Unknown";
        // Upper bounds are exclusive: exactly 0.05 s falls in "100m", and 0.25 s falls in "300m".
        if (diff < 0.05f) {
            section = "50m";
        }
        else if (diff < 0.1f) {
            section = "100m";
        }
        else if (diff < 0.3f) {
            section = "300m";
        }
        else if (diff < 0.7f) {
            section = "700m";
        }
        else if (diff < 1f) {
            section = "1000m";
        }
        else if (diff < 1.5f) {
            section = "1500m";
        }
        else if (diff < 2f) {
            section = "2000m";
        }
        else {
            section = "over 2s";
        }

        // Converts seconds to whole milliseconds; for example, 0.2374 s becomes 237.
        int latency = Mathf.RoundToInt(diff * 1000);

        ArchLogger.DebugHighlight("[ArchLatencyLogger_{3}] rid: {0}, latency: {1}, section: {2}", rid, latency, section, systemLanguage);

        // 2018.08.24 한국 통신사가 한국 시스템 언어를 그대로 가져가는 문제가 있어서, until App ver 1.2.20 버젼까지는 한국 시스템 언어로 진행
        Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.Latency, "Section_" + systemLanguage, section, "Latency_" + systemLanguage, latency);
    }
    #endregion Business logic
}
