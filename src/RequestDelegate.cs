/*
 * Runs a request on the ApiRequestHandler object and hands the callback either the result or an
 * error. The reply goes through ApiRequestHandler.Process with an error callback, so a server
 * error code reaches the caller as a ClientError (Process leaves the ApiException in req.Tag)
 * instead of the handler's popup, unless the reply asks for an action (eac), which ApiErrorHandler
 * takes instead; an HTTP failure still gets the handler's popup and then reaches the caller as an HttpError.
 */
using System;
using System.Collections;
using UnityEngine;
using Valvador.Http;

public static class RequestDelegate
{
    public static void request<T>(this HttpRequest req, Action<RequestDelegateError, T> callback) where T : class
    {
        requestCoroutine(req, callback);
    }

    /// <summary>
    /// A coroutine to wait on: it ends after the callback ran. The callback may be null.
    /// </summary>
    public static Coroutine requestCoroutine<T>(HttpRequest req, Action<RequestDelegateError, T> callback) where T : class
    {
        return ApiRequestHandler.Instance.StartCoroutine(Run(req, callback));
    }

    static IEnumerator Run<T>(HttpRequest req, Action<RequestDelegateError, T> callback) where T : class
    {
        yield return req;

        RequestDelegateError error = null;
        T result = ApiRequestHandler.Process<T>(req, () =>
        {
            var exception = (ApiException)req.Tag;
            error = new RequestDelegateError(RequestDelegateError.Type.ClientError, (BlackSurvival.Model.ErrorType)exception.Code, exception.Message);
        });

        // A reply that asks for an action (sign in again, update, resume the running match) is the error handler's.
        if (error != null && ((ApiException)req.Tag).ErrorAction != ErrorAction.NONE && ApiErrorHandler.OnServerError(error.errorType, ((ApiException)req.Tag).ErrorAction, error.message))
            yield break;

        if (result == null && error == null)
        {
            error = new RequestDelegateError(RequestDelegateError.Type.HttpError, 0,
                req.Exception != null ? req.Exception.Message : string.Format("{0} ({1})", req.ResultState, req.StatusCode));
        }

        if (callback != null)
            callback(error, result);
    }
}
