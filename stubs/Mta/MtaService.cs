// Stand-in for the MTA analytics service's MtaService: a host, so it records what the app reports
// (sessions, pages, events, errors, game users, monitor stats) and holds the settings it is given,
// for the host to read. Compiled into the Game assembly beside the SDK's own MtaAppMonitor and
// MtaGameUser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MtaService
{
    public enum MTAStatReportStrategy { Instant = 1, WifiOnly, Batch, AppLaunch, Developer, Period }

    public readonly string VERSION = "stand-in";

    /// <summary>What the app reported, one line each: "Name(args)".</summary>
    public static readonly List<string> reported = new List<string>();

    /// <summary>The settings given by the Set* calls, by name without "Set".</summary>
    public static readonly Dictionary<string, object> settings = new Dictionary<string, object>();

    /// <summary>
    /// A new random GUID for each run of the app, written as 32 hex digits; MTA's GetMid instead
    /// returns the device's id, which stays the same from one launch to the next.
    /// </summary>
    static readonly string mid = Guid.NewGuid().ToString("N");

    static void Report(string what, params object[] args)
    {
        reported.Add(what + "(" + string.Join(", ", args.Select(Show)) + ")");
    }

    static string Show(object o)
    {
        IDictionary d = o as IDictionary;
        return d == null ? Convert.ToString(o) : "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + "=" + d[k])) + "}";
    }

    static string Setting(string name)
    {
        object v;
        return settings.TryGetValue(name, out v) ? Convert.ToString(v) : null;
    }

    public static void UtilInit(string appKey, string channel, bool debug)
    {
        SetAppKey(appKey);
        SetInstallChannel(channel);
        SetDebugEnable(debug);
        StartNewSession();
    }

    public static void UtilSpeedToWeb(string domain, int port) { TestSpeed(new Dictionary<string, int> { { domain, port } }); }

    public static void UtilReportGameUser(string account, string worldName, string level)
    {
        ReportGameUser(new MtaGameUser(account, worldName, level));
    }

    public static void UtilReportAppMonitorStat(string interfaceName, int requestSize, int responseSize, int resultType, int millis, int returnCode, int sampling)
    {
        ReportAppMonitorStat(new MtaAppMonitor(interfaceName) { RequestSize = requestSize, ResponseSize = responseSize, ResultType = resultType, MillisecondsConsume = millis, ReturnCode = returnCode, Sampling = sampling });
    }

    /// <summary>
    /// Always reports success without checking the key, whereas MTA's SDK gives false when the
    /// service fails to start.
    /// </summary>
    public static bool StartStatServiceWithAppKey(string appKey)
    {
        SetAppKey(appKey);
        StartNewSession();
        return true;
    }

    public static void TrackBeginPage(string page) { Report("TrackBeginPage", page); }
    public static void TrackEndPage(string page) { Report("TrackEndPage", page); }
    public static void TrackCustomKVEvent(string eventId, string value) { Report("TrackCustomKVEvent", eventId, value); }
    public static void TrackCustomKVEvent(string eventId, Dictionary<string, string> properties) { Report("TrackCustomKVEvent", eventId, properties); }
    public static void TrackCustomBeginKVEvent(string eventId, string value) { Report("TrackCustomBeginKVEvent", eventId, value); }
    public static void TrackCustomBeginKVEvent(string eventId, Dictionary<string, string> properties) { Report("TrackCustomBeginKVEvent", eventId, properties); }
    public static void TrackCustomEndKVEvent(string eventId, string value) { Report("TrackCustomEndKVEvent", eventId, value); }
    public static void TrackCustomEndKVEvent(string eventId, Dictionary<string, string> properties) { Report("TrackCustomEndKVEvent", eventId, properties); }
    public static void ReportQQ(string qq) { Report("ReportQQ", qq); }
    public static void ReportAppMonitorStat(MtaAppMonitor m)
    {
        Report("ReportAppMonitorStat", m.InterfaceName, m.RequestSize, m.ResponseSize, m.ResultType, m.MillisecondsConsume, m.ReturnCode, m.Sampling);
    }

    public static void ReportGameUser(MtaGameUser user) { Report("ReportGameUser", user.Account, user.WorldName, user.Level); }
    public static void ReportError(string error) { Report("ReportError", error); }
    public static void CommitEvents(int maxNumber) { Report("CommitEvents", maxNumber); }
    public static void StartNewSession() { Report("StartNewSession"); }
    public static void StopSession() { Report("StopSession"); }
    public static void TestSpeed() { Report("TestSpeed"); }
    public static void TestSpeed(Dictionary<string, int> domains) { Report("TestSpeed", domains); }
    public static void InitNativeCrashReport(string tombstonesDir) { Report("InitNativeCrashReport", tombstonesDir); }

    public static void SetDebugEnable(bool value) { settings["DebugEnable"] = value; }
    public static void SetAppKey(string value) { settings["AppKey"] = value; }
    public static void SetInstallChannel(string value) { settings["InstallChannel"] = value; }
    public static void SetStatSendStrategy(MTAStatReportStrategy value) { settings["StatSendStrategy"] = value; }
    public static void SetAutoExceptionCaught(bool value) { settings["AutoExceptionCaught"] = value; }
    public static void SetCustomUserId(string value) { settings["CustomUserId"] = value; }
    public static void SetEnableSmartReporting(bool value) { settings["EnableSmartReporting"] = value; }
    public static void SetMaxSendRetryCount(int value) { settings["MaxSendRetryCount"] = value; }
    public static void SetMaxStoreEventCount(int value) { settings["MaxStoreEventCount"] = value; }
    public static void SetSendPeriodMinutes(int value) { settings["SendPeriodMinutes"] = value; }
    public static void SetSessionTimoutMillis(int value) { settings["SessionTimoutMillis"] = value; }
    public static void SetMaxSessionStatReportCount(int value) { settings["MaxSessionStatReportCount"] = value; }
    public static void SetEnableStatService(bool value) { settings["EnableStatService"] = value; }
    public static void SetMaxBatchReportCount(int value) { settings["MaxBatchReportCount"] = value; }
    public static void SetMaxParallelTimmingEvents(int value) { settings["MaxParallelTimmingEvents"] = value; }
    public static void SetMaxReportEventLength(int value) { settings["MaxReportEventLength"] = value; }
    public static void SetEnableConcurrentProcess(bool value) { settings["EnableConcurrentProcess"] = value; }
    public static void SetMaxDaySessionNumbers(int value) { settings["MaxDaySessionNumbers"] = value; }

    /// <summary>The online configuration's value; no configuration is served here, so the default.</summary>
    public static string GetCustomProperty(string key) { return GetCustomProperty(key, null); }
    public static string GetCustomProperty(string key, string defaultValue) { return defaultValue; }

    public static string GetMid() { return mid; }
    public static string GetAppKey() { return Setting("AppKey"); }
    public static string GetCustomUserId() { return Setting("CustomUserId"); }
    public static string GetInstallChannel() { return Setting("InstallChannel"); }
}
