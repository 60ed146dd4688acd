/*
 * Sends HTTP requests to the server address plus the static method path, and publishes the outcome
 * through static fields that callers poll. POST sends a UTF-8 JSON body with content-type,
 * device-id and, when present, auth-token headers; StartRequest sends a form. A coroutine waits
 * for the request, then sets replyJson to the body, to an OK stub for an empty body, or to "error"
 * with error_number holding the message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Assets.AR_RPG.Scripts.WebTemp
{
    public class Web : MonoBehaviour
    {
        public static string url = "https://game-server.example/api/v1";
        public static string method = string.Empty;

        /// <summary>
        /// Shared by every instance and reset to "" when a request starts, so "" means no result
        /// has arrived yet.
        /// </summary>
        public static string replyJson = string.Empty;
        public static string error_number = string.Empty;

        // アンサークラス
        public class Reply
        {
            public string error = null;
            public string token = null;

            public string[] error_log;
        }

        //Json作成
        public string CreateJson(object obj)
        {
            string result = JsonUtility.ToJson(obj);
            Debug.Log(result);
            return result;
        }

        //Jsonからオブジェクト作成
        public static T CreateObject<T>(string json)
        {
            T result = JsonUtility.FromJson<T>(json);
            return result;
        }

        //サーバーへリクエストを送信
        public void StartRequest(WWWForm form)
        {
            replyJson = "";
            var www = new WWW(url + method, form);
            Debug.Log(www.url);
            StartCoroutine(WaitForRequest(www));
        }

        //サーバーへリクエストを送信
        public WWW POST(string jsonStr)
        {
            replyJson = "";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json;charset=\"utf-8\"");
            headers.Add("Device-Id", SystemInfo.deviceUniqueIdentifier);

            // The Token header is added only once a token has been stored; before that, the
            // request identifies itself by device id alone.
            if (GlobalApiValues.token.Length > 0)
            {
                headers.Add("Token", GlobalApiValues.token);
            }

            byte[] jsonByte = System.Text.Encoding.UTF8.GetBytes(jsonStr);

            var www = new WWW(url + method, jsonByte, headers);

            StartCoroutine(WaitForRequest(www));

            // Returns the WWW so the caller can also yield on it directly.
            return www;
        }

        //www待機用コルーチン
        private IEnumerator WaitForRequest(WWW www)
        {
            yield return www;
            // check for errors
            if (www.error == null)
            {
                Debug.Log("WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    replyJson = www.text;
                }
                else
                {
                    replyJson = "{\"Message\":\"OK\"}";
                }
            }
            else
            {
                Debug.Log("WWW Error: " + www.text);
                Debug.Log("WWW Error: " + www.error);
                replyJson = "error";
                error_number = www.error;
            }
        }
    }
}
