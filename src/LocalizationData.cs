using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LocalizationDataRawData
{
    public string key;
    public string[] value = new string [System.Enum.GetValues(typeof(SupportLanguage)).Length];
}

public class LocalizationData : MonoBehaviour
{
    public const string path = "LocalizationData";
    public static readonly int supportLanguageCount = System.Enum.GetValues(typeof(SupportLanguage)).Length;
    public int count;

    // RawData - Code에서는 바로 번역된 텍스트를 제공하는 lookupTable을 사용한다.
    // TextAsset에 리소스화 되어 있다.
    // 이 변수는 LocalizationDataLoader에 의해서만 다뤄져야 한다.
    [HideInInspector]
    public List<LocalizationDataRawData> rawDataList = null;

    void Awake()
    {
    }
}
