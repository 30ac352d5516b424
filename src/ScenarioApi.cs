/*
 * Builds GET requests for story mode: act and stage summaries, cleared task lists, per-task reward
 * and clear counts, starting and clearing a task, and a server check time query. Every call uses
 * GET, including start and clear. Starting a task returns a battle token. Clearing it returns the
 * task reward along with a server check flag. The nested classes give the reply shapes.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;

//Scenario 모드 API
public class ScenarioApi
{

    //스토리메달정보
    public static HttpRequest ActPlayStatus(ActType _Type)
    {
        var url = ApiConstants.Url("/scenario/{0}/actSummaries", _Type);

        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 클리어 한 임무 리스트 확인
    /// TaskResult
    /// </summary>
    public static HttpRequest GetTaskList()
    {
        var url = ApiConstants.Url("/scenario/clearedScenario");

        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 스테이지 클리어 정보 확인
    /// TaskInfoResult
    /// </summary>
    public static HttpRequest GetTaskStatus(int taskNum)
    {
        // Unlike the other paths here, this one is built with string interpolation before it
        // reaches ApiConstants.Url, so no format arguments are passed.
        var url = ApiConstants.Url($"/scenario/{taskNum}/rewardAndClearedCount");

        return HttpRequestFactory.Get(url);
    }

    //스테이지 임무 상태 호출
    public static HttpRequest StagePlayStatus(int _StageNumber)
    {
        var url = ApiConstants.Url("/scenario/{0}/tasks", _StageNumber);

        
        return HttpRequestFactory.Get(url);
    }

    //임무 시작
    //통신 ScenarioStartResult
    public static HttpRequest ScenarioStart(int _TaskNumber)
    {
        var url = ApiConstants.Url("/scenario/{0}/start", _TaskNumber);
        // The reply carries the same BattleToken type that matchmaking returns.
        return HttpRequestFactory.Get(url);
    }

    //임무 클리어
    //통신 ScenarioClearResult
    public static HttpRequest ScenarioClear(int _TaskNumber)
    {
        var url = ApiConstants.Url("/scenario/{0}/clear", _TaskNumber);

        return HttpRequestFactory.Get(url);
    }

    //클리어 정보 갱신 - 서버 요청
    public static HttpRequest ScenarioClearedTask()
    {
        var url = ApiConstants.Url("/scenario/clearedTask");

        return HttpRequestFactory.Get(url);
    }

    public static HttpRequest CheckServerTime()
    {
        var url = ApiConstants.Url("/serverCheckTime");

        return HttpRequestFactory.Get(url);
    }

    //스테이지정보
    public class TaskResult
    {
        public List<TaskSummary> tasks;
    }

    public class TaskInfoResult
    {
        public TaskInfo clearedTask;
    }

    /// <summary>
    /// This is the reply to StagePlayStatus and has the same list shape as TaskResult.
    /// </summary>
    public class StagePlayStatusResult
    {
        public List<TaskSummary> tasks;
    }

 //=========================================ScenarioStart return
    
    //배틀 시작 
    public class ScenarioStartResult
    {
        public BattleToken battleToken;
    }

    //=========================================ScenarioClear return

    //스테이지리워드
    public class ScenarioClearResult
    {
        public TaskReward taskReward;
        public bool serverCheck;
    }

    /// <summary>
    /// This is the reply to CheckServerTime: two server check flags and a message string.
    /// </summary>
    public class ServerTimeResult
    {
        public bool serverCheck;
        public bool beforeServerCheck;
        public string serverCheckMessage;
    }

    //클리어 정보 갱신 return
    public class ScenarioClearedTaskResult
    {
        /// <summary>
        /// This is the reply to ScenarioClearedTask. It holds task numbers as plain ints, unlike
        /// GetTaskList, which returns TaskSummary objects.
        /// </summary>
        public List<int> clearedTask;
    }

}
