/*
 * A persistent singleton that queues HTTP POST requests and runs them one at a time.
 * AddPOSTRequest wraps a request in a coroutine enumerator tagged with its sender. LateUpdate
 * starts the oldest one when none is running, and the coroutine clears isRequesting once the
 * response arrives. A response with code 1 is deserialised into BaseInfo<T> for the callback.
 * Other codes and transport errors reach the callback with default data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// http 管理
/// </summary>
public class NetworkMng : MonoBehaviour
{
    //服务器地址
    //正式服
    public const string host = "http://games.example/";

    private List<PostEvent> postEvents = new List<PostEvent>();

    /// <summary>
    /// Created on first access and kept across scene loads; once the manager has been destroyed, it
    /// returns null instead of creating a new one.
    /// </summary>
    public static NetworkMng Instance
    {
        get
        {
            if (instance == null)
            {
                if (isExit) //应用退出不做处理
                {
                    return instance;
                }

                GameObject gameObject = new GameObject { name = "网络管理器" };
                instance = gameObject.AddComponent<NetworkMng>();
                DontDestroyOnLoad(gameObject);
            }

            return instance;
        }
    }

    private bool isRequesting;
    private PostEvent requesting;

    private static bool isExit;

    public void OnDestroy()
    {
        isExit = true;
    }

    /// <summary>
    /// Only queues the request; nothing is sent before a later LateUpdate starts it.
    /// </summary>
    public void AddPOSTRequest<T>(NetworkRequest<T> request,
        object sender)
    {
        IEnumerator enumerator = Request(request);
        PostEvent postEvent = new PostEvent { enumerator = enumerator, sender = sender };
        postEvents.Add(postEvent);
    }

    
    /// <summary>
    /// 移除缓存的请求
    /// </summary>
    public void RemoveAllRequestAtObj(object obj)
    {
        // Walks backwards, so RemoveAt does not skip the element that shifts into the freed slot.
        for (int i = postEvents.Count - 1; i >= 0; i--)
        {
            if (postEvents[i].sender == obj)
            {
                postEvents.RemoveAt(i);
            }
        }

        // A request that is already running for this sender is stopped and its web request
        // released, so its callback never fires. Clearing the flag lets the next queued request start.
        if (isRequesting && requesting.sender == obj)
        {
            StopCoroutine(requesting.coroutine);
            (requesting.enumerator as IDisposable)?.Dispose();
            isRequesting = false;
        }
    }
    
    /// <summary>
    /// 解包返回码
    /// </summary>
    /// <param name="code"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static bool CodeAnalysis(int code, string msg)
    {
        // Returns true only for code 1; any other code shows a popup, with 404 (also used for
        // transport failures) as a network error and the rest with the server's message.
        if (code == 1)
        {
            return true;
        }

        if (code == 404)
        {
            PopPanl.Instance.OpenPanl("网络错误");
        }
        else
        {
            PopPanl.Instance.OpenPanl("错误信息：" + msg);
        }

        return false;
    }

    private void LateUpdate()
    {
        // Starts at most one request per LateUpdate, and only while none is in flight.
        if (isRequesting || postEvents.Count <= 0)
        {
            return;
        }

        requesting = postEvents[0];
        postEvents.RemoveAt(0);

        isRequesting = true;
        requesting.coroutine = StartCoroutine(requesting.enumerator);
    }

    private IEnumerator Request<T>(NetworkRequest<T> request)
    {
        using UnityWebRequest post = UnityWebRequest.Put(host + request.url, request.ToByte());
        post.method = "POST";
        post.timeout = 6;
        yield return post.SendWebRequest();
        // Cleared before the callbacks run, so a callback that queues another request is not held
        // up.
        isRequesting = false;
        if (!string.IsNullOrEmpty(post.error))
        {
            Debug.LogError($"Http访问错误:{post.error} {host + request.url}");
            // Transport failures are reported as code 404, which CodeAnalysis turns into the
            // network error popup.
            request.callBack?.Invoke(default, 404, "网络错误");
        }
        else
        {
            if (request.isDebug)
            {
                Debug.Log(post.downloadHandler.text);
            }

            JsonData jsonData = JsonMapper.ToObject(post.downloadHandler.text);
            // The text is first parsed loosely to check code, and deserialised into the typed
            // BaseInfo<T> only on success.
            if (jsonData.ContainsKey("code") && jsonData["code"].IsInt)
            {
                if ((int)jsonData["code"] == 1)
                {
                    if (request.callBack != null)
                    {
                        var info = JsonMapper.ToObject<BaseInfo<T>>(post.downloadHandler.text);
                        request.callBack.Invoke(info.data, info.code, info.msg);
                    }
                }
                else
                {
                    request.callBack?.Invoke(default, (int)jsonData["code"], (string)jsonData["msg"]);
                }
            }
            else
            {
                // Without an integer code, no callback is invoked.
                Debug.LogError("服务返回信息没有包含整型code:" + post.downloadHandler.text);
            }
        }
    }

    private static NetworkMng instance;

    //请求事件
    private class PostEvent
    {
        public IEnumerator enumerator;
        public object sender;
        /// <summary>
        /// Kept so that RemoveAllRequestAtObj can stop the running request.
        /// </summary>
        public Coroutine coroutine;
    }
}
