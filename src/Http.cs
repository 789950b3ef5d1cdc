/*
 * Runs HTTP requests through Unity's WWW inside coroutines on one hidden component, created on
 * first use as a child of the main camera. Each public entry wraps its arguments in an
 * HttpRequest, registers it under a GUID id in a shared dictionary and starts DoRequest. DoRequest
 * waits for completion, unregisters the request and passes either text or a decoded texture, plus
 * any error, to the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Util;
using UnityEngine;


public class Http : MonoBehaviour
{

    private static Http _current;
    private static Dictionary<string, HttpRequest> _requests;

    /// <summary>
    /// 是否绝对Uri
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static bool IsAbsoluteUri(string url)
    {
        return url != null && System.Text.RegularExpressions.Regex.IsMatch(url.ToLower(), "^https?://");
    }

    public static string CreateUrl(string url, Dictionary<string, string> queryParameters = null)
    {

        // UriBuilder treats a url with no scheme as http. Any existing query is replaced, and
        // pairs are joined as given, so {a:1, b:2} gives "?a=1&b=2".
        UriBuilder uriBuilder = new UriBuilder(url);
        if (queryParameters != null && queryParameters.Count > 0)
        {
            uriBuilder.Query = string.Join("&", queryParameters.Select(x => x.Key + "=" + x.Value).ToArray());
        }

        return uriBuilder.Uri.AbsoluteUri;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private static void Initialize()
    {
        if (_current != null) return;

        // Camera.main must exist on the first call. The component lives on an "Http" child of that
        // camera, so its coroutines stop if that object is destroyed.
        _current = Camera.main.gameObject.AddGo("Http").AddComponent<Http>();
        _requests = new Dictionary<string, HttpRequest>();
    }


    public static void GuestLogin(string url, byte[] postData = null, Dictionary<string, string> header = null)
    {
        Initialize();

        // No callback is stored, so the response to this request is discarded.
        HttpRequest request = new HttpRequest
        {
            Url = url,
            PostData = postData,
            Header = header
        };

        lock (_requests)
        {
            _requests[request.Id] = request;
        }

        // Starting by name ties every request to the method name DoRequest, so renaming that
        // method stops all requests.
        _current.StartCoroutine("DoRequest", request);
    }
    /// <summary>
    /// 下载string
    /// </summary>
    /// <param name="url"></param>
    /// <param name="completed"></param>
    /// <param name="postData"></param>
    /// <param name="header"></param>
    public static void DownloadStringAsync(string url, DownloadStringCompleted completed, byte[] postData = null, Dictionary<string, string> header = null)
    {

        

        Initialize();

        HttpRequest request = new HttpRequest
        {
            Url = url,
            PostData = postData,
            Header = header,
            StringCompleted = completed
        };

        lock (_requests)
        {
            _requests[request.Id] = request;
        }

        _current.StartCoroutine("DoRequest", request);
    }


    /// <summary>
    /// 下载图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="completed"></param>
    /// <param name="postData"></param>
    /// <param name="header"></param>
    public static void DownloadImageAsync(string url, DownloadImageCompleted completed, byte[] postData = null, Dictionary<string, string> header = null)
    {

        Initialize();

        HttpRequest request = new HttpRequest
        {
            Url = url,
            PostData = postData,
            Header = header,
            ImageCompleted = completed
        };

        lock (_requests)
        {
            _requests[request.Id] = request;
        }

        _current.StartCoroutine("DoRequest", request);
    }

    public static void RemoveRequest(string id)
    {
        lock (_requests)
        {
            if (!_requests.ContainsKey(id)) return;

            _requests.Remove(id);
        }
    }

    private IEnumerator DoRequest(HttpRequest request)
    {
        // A null postData sends GET, otherwise POST.
        request.Www = new WWW(request.Url, request.PostData, request.Header);
        yield return request.Www;

        RemoveRequest(request.Id);

        Exception error = null;
        string content = null;
        Texture2D image = null;
        if (string.IsNullOrEmpty(request.Www.error))
        {
            if (request.StringCompleted != null)
            {
                content = request.Www.text;
            }
            if (request.ImageCompleted != null)
            {
                image = new Texture2D (1, 1);
                request.Www.LoadImageIntoTexture(image);
            }
        }
        else
        {
            error = new Exception(request.Www.error);
        }
        // The WWW is disposed before the callbacks run, so they receive text or a texture already
        // extracted. On error, both callbacks get the exception with null content or image.
        request.Www.Dispose();
        if (request.StringCompleted != null)
        {
            request.StringCompleted(error, content);
        }

        if (request.ImageCompleted != null)
        {
            request.ImageCompleted(error, image);
        }
    }
}

internal class HttpRequest
{
    /// <summary>
    /// In milliseconds, copied into Timeout by the constructor.
    /// </summary>
    public const int DefaultTimeout = 30000; //30seconds

    public string Id;
    public string Url;
    public byte[] PostData;
    public Dictionary<string, string> Header;
    public DownloadStringCompleted StringCompleted;
    public DownloadImageCompleted ImageCompleted;
    public int Timeout;

    public WWW Www;

    public HttpRequest()
    {
        Id = Guid.NewGuid().ToString();
        Timeout = DefaultTimeout;
    }
}
