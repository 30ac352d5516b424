/*
 * Guards a match against cheating in three ways: it looks for running processes whose names are on
 * a fixed list, checks the device for signs of root access, and watches the wall clock drift away
 * from the system tick counter. The MonoBehaviour drives all of it. Start runs the process and
 * root checks once and sets a shared baseline for both clocks, and Update then measures the drift
 * once per interval. Repeated drift beyond a threshold sends a report to the server and stops
 * detection. A listed process found on its own only warns the player, but one found during a drift
 * report ends the match once the popup is confirmed.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;


public class ArchHackProcessDetector
{
    /// <summary>
    /// Matched by exact process name. The first name with a running process wins, so the order of
    /// this list decides which name gets reported.
    /// </summary>
    private static string[] hackProcessList =
    {
        "com.xmodlite",
        "gamehacker",
        "com.cih.game_cih",
        "GGuardian"
    };

    /// <summary>
    /// Shared warning text, shown when a listed process is found outside a speed-hack report.
    /// </summary>
    public static string popupMessage = LocalizationDB.Dynamic("비인가 프로그램의 동작이 감지되었습니다. 악의적인 게임 설정 및 데이터 조작에 대해서는 사용상의 제재나 법적 조치가 뒤따를 수 있습니다.");

    /// <summary>
    /// Returns true with the matching name as soon as any listed name has at least one running
    /// process. Otherwise the out value is an empty string and the result is false.
    /// </summary>
    public static bool check(out string name)
    {
        string[] array = hackProcessList;
        foreach (var hackProcessName in array)
        {
            Process[] processes = Process.GetProcessesByName(hackProcessName);
            foreach (var process in processes)
                process.Dispose();
            
            if(processes.Length > 0)
            {
                name = hackProcessName;
                return true;
            }
        }

        name = string.Empty;
        return false;
    }
}

public class ArchSpdHackDetector : MonoBehaviour
{
    private const string LOG_PREFIX = "[ArchSpdHackDetector] ";
    /// <summary>
    /// DateTime ticks are 100 ns units, so one second is ten million of them.
    /// </summary>
    private const long TICKS_PER_SECOND = 10000000;
    /// <summary>
    /// Allowed drift in 100 ns ticks: 150,000 ticks is 15 ms between the two clocks before a
    /// measurement counts as a hit.
    /// </summary>
    private const int THRESHOLD = 150000;
    private float interval = 1f;
    /// <summary>
    /// A report fires only on the hit that exceeds this count, so with 1 the second hit inside a
    /// cooldown window triggers it.
    /// </summary>
    private byte maxFalsePositives = 1;
    /// <summary>
    /// Number of clean intervals, counted after a hit, that clears the hit count.
    /// </summary>
    private int coolDown = 100;

    /// <summary>
    /// started means Start ran with detection enabled, and isRunning means Update is measuring.
    /// Both must be true for measurement after enable/disable toggles.
    /// </summary>
    private bool started;
    private bool isRunning;

    /// <summary>
    /// Largest drift seen among hits. It is reported floored to an int.
    /// </summary>
    private float maximumVulerableValue = 0f;
    private byte currentFalsePositives;
    private int currentCooldownShots;
    /// <summary>
    /// ticksOnStart and vulnerableTicksOnStart are the two clocks' baselines, always taken together
    /// in ResetStartTicks. prevTicks guards against frame gaps, and prevIntervalTicks marks the
    /// last measurement.
    /// </summary>
    private long ticksOnStart;
    private long vulnerableTicksOnStart;
    private long prevTicks;
    private long prevIntervalTicks;
    private float calculatedVulerableTicks;


    private void log(string logstr)
    {
    }

    /// <summary>
    /// Awaits the usehack request before showing any popup, so the server hears of the process
    /// first.
    /// </summary>
    private IEnumerator hackProcessDetected(string processName, bool forceExit)
    {
        yield return RequestDelegate.requestCoroutine<UserApi.usehackResult>(UserApi.usehack(LobbyResult.user.userNum, processName), null);

        // When forcing an exit, the popup's confirm action gives up the current match. Otherwise
        // the shared warning closes with no action.
        if (forceExit)
        {
            PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("비정상적인 게임 동작이 감지되어\\n게임을 종료합니다."),
                () => { Ingame_Panel<Ingame_Basic>.inst.OnClickGiveUp(); });
        }
        else
        {
            PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), ArchHackProcessDetector.popupMessage, GlobalData.NoAction);
        }

        Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.AbuseProcessDetected, "processName", processName, "location", "ingame");

        // Keeps the coroutine alive until the player closes the popup.
        while(PopUpControl.inst.IsOpen())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Detection is off in scenario mode and once the match has reached PLAYEND. Every entry point
    /// checks this first.
    /// </summary>
    private bool isEnableHackDetection()
    {
        return !GlobalData.IsScenarioMode && !(GlobalData.ModeStatus == GameMode.PLAYEND);
    }

    private void checkHackProcess()
    {        
        if (!isEnableHackDetection())
            return;

        string detected;
        if (ArchHackProcessDetector.check(out detected))
        {
            StartCoroutine(hackProcessDetected(detected, false));
        }
    }

    /// <summary>
    /// On resume, rescans processes and rebases both clocks so the pause is not measured as drift.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        log(LOG_PREFIX + "OnApplicationPause: " + pause);
        if (!pause)
        {
            checkHackProcess();
            ResetStartTicks();
        }
    }

    /// <summary>
    /// Runs once, on the final hit. It floors the worst drift (for example 203,456.7 becomes
    /// 203,456), logs it and sends it with the root flag. A second process scan then decides the
    /// outcome: a listed process still running forces the player out of the match, and otherwise
    /// only a "none" log is written.
    /// </summary>
    private void sendAbuseReport()
    {
        bool isRooted = RootedDeviceDetector.isRooted();
        int intVulerableTicks = Mathf.FloorToInt(maximumVulerableValue);
        log(LOG_PREFIX + "AbuseDetected: " + intVulerableTicks);

        Singleton<EventLogger>.inst.LogAbuse("SpeedHack", intVulerableTicks.ToString());
        var httpReq = BattleApi.DoubtHacking(isRooted, intVulerableTicks);
        // The request is cast to IEnumerator so it runs as a coroutine on this component.
        StartCoroutine((IEnumerator)httpReq);

        string detectedProcessName;
        if (ArchHackProcessDetector.check(out detectedProcessName))
        {
            Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.AbuseSpeedHack, 
                "maxAbuseTick", intVulerableTicks, 
                "detectedProcess", detectedProcessName);

            StartCoroutine(hackProcessDetected(detectedProcessName, true));
        }
        else
        {
            Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.AbuseSpeedHack, 
                "maxAbuseTick", intVulerableTicks, 
                "detectedProcess", "none");
        }
    }

    private void Update()
    {        
        if (!isRunning)
            return;

        long currentTicks = 0;
        currentTicks = System.DateTime.UtcNow.Ticks;
        // A negative gap (the clock moved back) or a gap over one second (a hitch or clock change)
        // would distort the measurement. Such a gap restarts the baseline and skips this frame.
        var diffTicks = currentTicks - prevTicks;
        if (diffTicks < 0 || diffTicks > TICKS_PER_SECOND)
        {
            ResetStartTicks();
            return;
        }
        prevTicks = currentTicks;
        
        // Interval converted to 100 ns ticks: 1 s becomes 10,000,000.
        var intervalTicks = (long)(interval * 10000000.0f);
        if (currentTicks - prevIntervalTicks >= intervalTicks)
        {
            // TickCount is in milliseconds. Multiplying by a long literal promotes the product to
            // long and converts it to 100 ns ticks.
            long diffVulnerableMilliseconds = System.Environment.TickCount * 10000L;

            // Drift is the tick counter's elapsed time minus the wall clock's since the last
            // baseline, taken as an absolute value. Example: the wall clock advances 10,000,000
            // ticks while TickCount advances 1,020 ms (10,200,000), giving a drift of 200,000,
            // which exceeds 150,000 and counts as a hit. Clean intervals keep the baseline, so
            // drift accumulates.
            calculatedVulerableTicks = Mathf.Abs(diffVulnerableMilliseconds - 
                vulnerableTicksOnStart - 
                (currentTicks - ticksOnStart));


            if (calculatedVulerableTicks > THRESHOLD)
            {
                maximumVulerableValue = Mathf.Max(calculatedVulerableTicks, maximumVulerableValue);
                // The first hit (count 1) only restarts the baseline and the cooldown. The second
                // hit (2 > 1) reports and stops.
                currentFalsePositives++;
                if (currentFalsePositives > maxFalsePositives)
                {
                    log(LOG_PREFIX + "SpeedHackDetector: final detection!");
                    sendAbuseReport();
                    stopDetection();
                }
                else
                {
                    log(LOG_PREFIX + "SpeedHackDetector: detection! Allowed false positives left: " + (maxFalsePositives - currentFalsePositives));
                    currentCooldownShots = 0;
                    ResetStartTicks();
                }
            }
            else
            {
                // Clean intervals count toward cooldown only while a hit is pending. After 100 of
                // them the hit count returns to zero.
                if (currentFalsePositives > 0 && coolDown > 0)
                {
                    log(LOG_PREFIX + "SpeedHackDetector: success shot! Shots till cool down: " + (coolDown - currentCooldownShots));
                    currentCooldownShots++;
                    if (currentCooldownShots >= coolDown)
                    {
                        log(LOG_PREFIX + "SpeedHackDetector: cool down!");
                        currentFalsePositives = 0;
                    }
                }
            }

            // Schedules the next measurement one interval after this one.
            prevIntervalTicks = currentTicks;
        }
    }

    /// <summary>
    /// When detection is disabled, started stays false, so OnEnable never resumes and Update stays
    /// idle.
    /// </summary>
    private void Start()
    {
        if (!isEnableHackDetection())
            return;

        checkHackProcess();

        // A rooted device is only logged here. Root status is sent to the server with any
        // speed-hack report.
        bool isRooted = RootedDeviceDetector.isRooted();
        if(isRooted)
        {
            Singleton<EventLogger>.inst.LogAbuse("RootedDevice", string.Empty);
        }

        ResetStartTicks();
        currentFalsePositives = 0;
        currentCooldownShots = 0;
        started = true;
        isRunning = true;
    }

    /// <summary>
    /// Resumes measurement without rebasing. It does nothing before Start or after stopDetection.
    /// </summary>
    private void OnEnable()
    {
        log(LOG_PREFIX + "OnEnable");
        if (!started)
            return;

        isRunning = true;
    }

    /// <summary>
    /// Pauses measurement. It does nothing before Start or after stopDetection.
    /// </summary>
    private void OnDisable()
    {
        log(LOG_PREFIX + "OnDisable");
        if (!started)
            return;

        isRunning = false;
    }

    /// <summary>
    /// Unity calls Start only once, so after this the component never measures again.
    /// </summary>
    private void stopDetection()
    {
        started = false;
        isRunning = false;
    }

    /// <summary>
    /// Reads both clocks back to back so their baselines match. It also resets the frame and
    /// interval markers to the same moment.
    /// </summary>
    private void ResetStartTicks()
    {
        ticksOnStart = System.DateTime.UtcNow.Ticks;
        vulnerableTicksOnStart = System.Environment.TickCount * 10000L;
        prevTicks = ticksOnStart;
        prevIntervalTicks = ticksOnStart;
    }
}

public class RootedDeviceDetector
{
    public static bool isRooted()
    {
        checkSU();
        // True if any known su path exists or `which su` prints anything.
        return checkRootOwnedPaths() || checkSU();
    }

    /// <summary>
    /// Returns true on the first listed path that exists as a file.
    /// </summary>
    private static bool checkRootOwnedPaths()
    {
        string[] paths = new string[] { "/system/app/Superuser.apk", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su", "/data/local/bin/su", "/system/sd/xbin/su",
            "/system/bin/failsafe/su", "/data/local/su" };

        foreach (string actPath in paths)
        {
            FileInfo f = new FileInfo(actPath);
            if (f.Exists)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs which on su. If the program cannot be started, the device counts as not rooted, and any
    /// output counts as finding su.
    /// </summary>
    private static bool checkSU()
    {
        Process process = new Process();
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.FileName = "/system/xbin/which";
        process.StartInfo.Arguments = "su";
        try
        {
            process.Start();
        }
        catch (System.Exception)
        {
            process.Dispose();
            return false;
        }

        string stdout = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        process.Dispose();
        if (string.IsNullOrEmpty(stdout))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns the raw text printed by ps, unparsed.
    /// </summary>
    public static string getProcessList()
    {
        Process process = new Process();
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.FileName = "/system/bin/ps";
        process.Start();

        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        process.Dispose();

        return output;
    }
}
