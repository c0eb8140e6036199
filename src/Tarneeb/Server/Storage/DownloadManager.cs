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
                // An error reply has no Url, so nothing is downloaded.
                if (!response.HasErrors)
                    Coroutiner.StartCoroutine(DownloadFileImpl(response.Url, callback));
            });
       } 
        
        public static IEnumerator DownloadFileImpl(string downloadUrl, Action<string, byte[]> callback)
        {
            var www = new WWW(downloadUrl);
            yield return www;
            // A failed download has no file to hand on, so the callback runs only on success.
            if (www.error == null)
            {
                var bytes = www.bytes;
                // The callback is optional; it gets the final URL and the downloaded bytes.
                if (callback != null) callback(www.url, bytes);
            }
            www.Dispose();
        }
    }
}
