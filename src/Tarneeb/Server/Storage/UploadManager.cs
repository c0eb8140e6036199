/*
 * Uploads a byte array as a form file. It asks GameSparks for an upload URL, then a coroutine
 * started through Coroutiner posts the bytes under the field "file".
 */
using System;
using System.Collections;
using GameSparks.Api.Requests;
using UnityEngine;
using Tarneeb.Utils;

namespace Tarneeb.Server.Storage
{
    public class UploadManager : ScriptableObject
    {
        public static void UploadFile(string filename, byte[] bytes, string contentType, Action<string> callback = null)
        {
            new GetUploadUrlRequest().Send((response)=>{
                // An error reply has no Url to post to, so nothing is uploaded.
                if (!response.HasErrors)
                    Coroutiner.StartCoroutine(UploadFileImpl(filename,bytes,response.Url,contentType,callback));
            });    
        }
        
        private static IEnumerator UploadFileImpl(string filename, byte[]bytes, string uploadUrl, string contentType, Action<string> callback)
        {
            yield return new WaitForEndOfFrame();
            WWWForm form = new WWWForm();
            form.AddBinaryData("file", bytes, filename, contentType);
            WWW w = new WWW(uploadUrl, form);
            yield return w;
            // On success the callback gets the upload URL itself, not an id from the reply. On
            // failure the error is only logged and the callback never runs.
            if (w.error == null)
            {
                if (callback != null) callback(uploadUrl);    
            }
            else
            {
                UnityEngine.Debug.Log(w.error);
            }                       
            w.Dispose();
        }        
    }
}
