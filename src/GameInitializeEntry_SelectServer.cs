/*
 * Shows a server picker that offers every ServerType value. The entry is marked done only when the
 * picker calls back.
 */
using BlackSurvival;
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameInitializeEntry_SelectServer : GameInitializeEntryBase
{
    public GameInitializeEntry_SelectServer()
    {
        this.title = "접속 서버를 선택해주세요.";
    }

    //서버 테스트
    public override void Start()
    {     
        List<ServerType> serverTypes = new List<ServerType>();
        foreach(ServerType type in Enum.GetValues(typeof(ServerType)))
        { 
            serverTypes.Add(type);
        }

        var obj = new GameObject("SelectServerView");
        obj.AddComponent<SelectServerView>();
        // Done runs inside the view's callback, so the sequence waits on this entry until a choice
        // is made.
        obj.GetComponent<SelectServerView>().Init(serverTypes, delegate 
        { 
            Done(); 
        });
    }
}
