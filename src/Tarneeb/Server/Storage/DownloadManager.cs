using System;
using System.Collections;
using GameSparks.Api.Requests;
using UnityEngine;
using Tarneeb.Utils;

namespace Tarneeb.Server.Storage
{
    public class DownloadManager : ScriptableObject
    {
        public static void DownloadFile(string uploadId, Action<string, byte[]> callback)
        {
            new GetUploadedRequest().SetUploadId(uploadId).Send((response) => {
                // The Url is read without checking response errors.
                Coroutiner.StartCoroutine(DownloadFileImpl(response.Url, callback));
            });
       } 
        
        public static IEnumerator DownloadFileImpl(string downloadUrl, Action<string, byte[]> callback)
        {
            var www = new WWW(downloadUrl);
            yield return www;
            // Bytes are read whether or not the request failed.
            var bytes = www.bytes;
            // The callback is optional; it gets the final URL and the downloaded bytes.
            if (callback != null) callback(www.url, bytes);
        }
    }
}
