/*
 * Describes one tutorial scenario and reads or sets its cleared flag in the task summaries cached
 * by LobbyResult. Tasks are matched by taskNum against the id string converted to an integer, so
 * id must hold a number. SetClear updates the cached list first and only asks the server for a
 * fresh task list when that local update throws.
 */
using System;

namespace BlackSurvival.Model
{
    public class ScenarioInfo
    {
        public readonly string id;
        public readonly string sceneName;
        public readonly string goal;
        public readonly string desc;
        public readonly string data;

        public ScenarioInfo(string id, string sceneName, string goal, string desc, string data)
        {
            this.id = id;
            this.sceneName = sceneName;
            this.goal = goal;
            this.desc = desc;
            this.data = data;
        }

        /// <summary>
        /// Any failure, whether a non-numeric id, a null list or no task with this number, is
        /// caught; the known task numbers are logged and false is returned.
        /// </summary>
        public bool IsClearedScenario()
        {
            try
            {
                return LobbyResult.taskSummaries.Find(x => x.taskNum == Convert.ToInt32(id)).cleared;
            }
            catch
            {
                for (var i = 0; LobbyResult.taskSummaries != null && i < LobbyResult.taskSummaries.Count; i++)
                {
                    ArchLogger.Error("리스트 : {0}" + LobbyResult.taskSummaries[i].taskNum);
                }
            }

            return false;
        }

        public void SetClear()
        {
            try
            {
                LobbyResult.taskSummaries.Find(x => x.taskNum == Convert.ToInt32(id)).cleared = true;

                // Clearing scenario 10101 also sends the tutorial-end event.
                if (id == "10101")
                    Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.TutorialEnd);
            }
            catch
            {
                RequestDelegate.request(ScenarioApi.GetTaskList(), (RequestDelegateError err, ScenarioApi.TaskResult res) =>
                {
                    if (err != null)
                    {
                        PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE, "[ERROR]" + err.errorType, LocalizationDB.Dynamic("서버 요청이 실패했습니다.\\n네트워크 상태를 점검해주세요."), "확인", "취소", null, null);
                    }
                    else
                    {
                        // The fresh list replaces the cached one before the lookup, so the task is
                        // marked in the new list.
                        LobbyResult.taskSummaries = res.tasks;
                        LobbyResult.taskSummaries.Find(x => x.taskNum == Convert.ToInt32(id)).cleared = true;

                        if (id == "10101")
                            Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.TutorialEnd);
                    }
                });
            }
        }
    }
}
