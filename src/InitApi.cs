/*
 * Declares requests and result shapes for app start-up and server maintenance checks. The
 * maintenance window is parsed from microsecond epoch values and rendered by GetTimeMsg.
 */
using System;
using System.Collections.Generic;
using Valvador.Http;
using Newtonsoft.Json;
using UnityEngine;
using BlackSurvival.Model;

public static class InitApi
{
    public class InitResult
    {
        public string assetDownloadUrlBase;
        public List<BlackSurvival.Model.AssetBundle> latestAssetBundles;
        public bool updateRecommended;
        public bool serverCheck;
        public string serverCheckMessage;
    }
    public class ServerCheckTimeResult
    {
        public bool serverCheck;
        public bool beforeServerCheck;
        /// <summary>
        /// Both window bounds are converted from microsecond epoch numbers by
        /// MicrosecondEpochConverter.
        /// </summary>
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime serverCheckBegin;
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime serverCheckEnd;

        public string GetTimeMsg()
        {
            // Each bound is formatted with one localized pattern and split on '-' into four
            // pieces, indexed 0 to 3 in the order of the placeholders: year, month, day, then
            // time.
            string[] begin = string.Format(LocalizationDB.Dynamic("{0}년-{1}월-{2}일-{3:00}:{4:00}"), serverCheckBegin.Year, serverCheckBegin.Month, serverCheckBegin.Day, serverCheckBegin.Hour, serverCheckBegin.Minute).Split('-');
            string[] end = string.Format(LocalizationDB.Dynamic("{0}년-{1}월-{2}일-{3:00}:{4:00}"), serverCheckEnd.Year, serverCheckEnd.Month, serverCheckEnd.Day, serverCheckEnd.Hour, serverCheckEnd.Minute).Split('-');
            
            System.Text.StringBuilder startMsg = new System.Text.StringBuilder();
            System.Text.StringBuilder endMsg = new System.Text.StringBuilder();
            // Once the year piece is added, findEnd forces the month and day pieces in too. For
            // example, a window from 10:00 to 14:30 on the same day yields just "10:00  ~ 14:30 ",
            // while a window crossing days puts the end on a new line after "\n ~ ".
            bool findEnd = false;
            if( findEnd || serverCheckBegin.Year != serverCheckEnd.Year )
            { startMsg.AppendFormat("{0} ", begin[0]); endMsg.AppendFormat("{0} ", end[0]); findEnd = true; }
            if( findEnd || serverCheckBegin.Month != serverCheckEnd.Month || serverCheckBegin.Day != serverCheckEnd.Day )
            { startMsg.AppendFormat("{0} ", begin[1]); endMsg.AppendFormat("{0} ", end[1]);
                startMsg.AppendFormat("{0} ", begin[2]); endMsg.AppendFormat("{0} ", end[2]); findEnd = true; }
            startMsg.AppendFormat("{0} ", begin[3]); endMsg.AppendFormat("{0} ", end[3]);
            if( findEnd )
                return startMsg.ToString() + "\n ~ " + endMsg.ToString();
            else
                return startMsg.ToString() + " ~ " + endMsg.ToString();
        }
    }

    public class ServerCheckResult
    {
        public bool serverCheck;
    }

    public static HttpRequest init()
    {
        string url = ApiConstants.Url("/init");
        return HttpRequestFactory.Get(url);
    }

	public static HttpRequest ServerCheckTime()
	{
		string url = ApiConstants.Url("/serverCheckTime");
		return HttpRequestFactory.Get(url);
	}

	public static HttpRequest ServerCheck()
	{
		string url = ApiConstants.Url("/serverCheck");
		return HttpRequestFactory.Get(url);
	}
}
