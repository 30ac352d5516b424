/*
 * Wraps a failed API result as an exception whose Message is the server's msg, and keeps its
 * numeric code and error action.
 */
using System;
using UnityEngine;

public class ApiException : Exception
{
    public ApiException(ApiResultContainer res) : base(res.msg)
    {
        Code = res.code;
        ErrorAction = res.errorAction;
    }

    public int Code { get; private set; }

    public ErrorAction ErrorAction { get; private set; }
}
