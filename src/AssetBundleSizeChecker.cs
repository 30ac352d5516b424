/*
 * Adds up the download size of a set of packages by sending one HEAD request at a time and summing
 * each response's expected length. RequestTotalSize builds all requests first and sends only the
 * first. Each Done state change sends the next, and the last one calls back with the total. An
 * error or timeout stops the chain and calls back with -1, the same value an empty package list
 * gets.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;
using Valvador.Resource;
using UnityEngine;
using AssetBundle = BlackSurvival.Model.AssetBundle;

public class AssetBundleSizeChecker
{
    private long totalDownloadSize;

    private Action<long> callback;
    private Queue<HttpRequest> requestSizeQueue;

    public AssetBundleSizeChecker()
	{
        totalDownloadSize = 0;
        callback = null;
        requestSizeQueue = null;
	}

    public void RequestTotalSize(string assetDownloadUrlBase, List<AssetBundle> latestAssetBundles, Action<long> callback)
    {
        this.callback = callback;

		requestSizeQueue = new Queue<HttpRequest>();

        totalDownloadSize = 0;
		foreach ( AssetBundle info in latestAssetBundles )
		{
            string downloadUrl = AssetBundleDownloader.getAssetBundleUrlPath(assetDownloadUrlBase, info.FileName);
            HttpRequest req = HttpRequestFactory.Open("HEAD", downloadUrl);
            req.Timeout = 20000;
            req.Tag = info;
            req.OnStateChange += this.OnStateChange;
            requestSizeQueue.Enqueue(req);
		}

        if (0 < requestSizeQueue.Count)
        {
            HttpRequest request = requestSizeQueue.Dequeue();
            request.Send();
        }
        else
        {
            // Called before RequestTotalSize returns, so the caller may receive the result
            // synchronously.
            callback(-1);
        }
    }

    private void OnStateChange(HttpRequest sender)
    {
        switch (sender.State)
        {
            case HttpRequestStates.Done:
                totalDownloadSize += sender.ExpectedResponseLength;
                if (0 < requestSizeQueue.Count)
                {
                    HttpRequest request = requestSizeQueue.Dequeue();
                    request.Send();
                }
                else
                {
                    callback(totalDownloadSize);
                }
                break;
            case HttpRequestStates.Error:
            case HttpRequestStates.TimedOut:
                requestSizeQueue.Clear();
                totalDownloadSize = 0;
                callback(-1);
                break;
        }
    }
}
