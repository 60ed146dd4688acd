/*
 * Base for server commands and their replies. A subclass chooses the protocol, URL prefix, token
 * need, priority, timeout and parameter object. The sender reads these, tracks progress with
 * UpdateStatus, and passes the response to TryCreateReplyFromJson. That method first looks for an
 * error object, unwraps a socket "data" envelope, then runs the BeforeParsing and AfterParsing
 * hooks around LitJson mapping. Parameters can also become a query string through reflection.
 * Numeric error codes map to messages through errorDictionary, which MakeErrorsArray can fill on
 * demand.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    /// <summary>
    /// error is another name for code, so both read and write the same value.
    /// </summary>
    public class BaseReply
    {
        public int code;
        public int error
        {
            get { return code; }
            set { code = value; }
        }

        public string message;
        public string details;

        public BaseReply()
        {
        }
    }

    public class CommandApi
    {
        public enum Status
        {
            None,
            /// <summary>
            /// ожидает в очереди
            /// </summary>
            WaitingInQueue,
            /// <summary>
            /// обрабатывается
            /// </summary>
            Processed,
            /// <summary>
            /// выполнена
            /// </summary>
            Completed,
            /// <summary>
            /// приостановлена
            /// </summary>
            Paused
        }

        public enum Protocol
        {
            WebSocket,
            Https
        }

        public enum Priority
        {
            Normal, Max
        }
        public string logFile = "logWebApi.txt";
        protected BaseParams param;
        /// <summary>
        /// Maps error code to message. The BaseParams constructor leaves it null, which
        /// GetErrorFromNumber tolerates.
        /// </summary>
        public Dictionary<int, string> errorDictionary;
        public Action<Status> OnStatusUpdated;
        private Status _StatusRequest;

        /// <summary>
        /// Changes only through UpdateStatus, which also raises OnStatusUpdated.
        /// </summary>
        public virtual Status StatusRequest
        {
            get { return _StatusRequest; }
        }

        /// <summary>
        /// The defaults are socket protocol, token required, normal priority and the global
        /// timeout. Subclasses override what differs.
        /// </summary>
        public virtual Protocol TypeProtocol
        {
            get
            {
                return Protocol.WebSocket;
            }
        }

        public virtual bool IsNeedToken
        {
            get
            {
                return true;
            }
        }

        public virtual Priority PriorityQueue
        {
            get
            {
                return Priority.Normal;
            }
        }

        public virtual float TimeoutDisconnect
        {
            get
            {
                return GlobalApiValues.timeToDisconnect;
            }
        }

        public void UpdateStatus(Status status)
        {
            _StatusRequest = status;
            if (OnStatusUpdated != null)
                OnStatusUpdated(status);
        }

        protected virtual string UrlPref { get { return string.Empty; } }

        /// <summary>
        /// Only fills the table when it is null or empty, so it is filled once.
        /// </summary>
        public string[] errorStrings
        {
            set
            {
                if (errorDictionary == null || errorDictionary.Count == 0)
                {
                    errorDictionary = new Dictionary<int, string>();
                    // Each array index becomes the code. For example, {"A","B"} gives 0→"A" and
                    // 1→"B".
                    for (var i = 0; i < value.Length; i++)
                        errorDictionary.Add(i, value[i]);
                }
            }
        }

        static CommandApi()
        {
            // A static constructor runs once, before the first instance or static member of
            // CommandApi is used.
            CustomImporters.Init();
        }

        public CommandApi()
        {
            errorDictionary = new Dictionary<int, string>();
        }

        public CommandApi(BaseParams param)
        {
            this.param = param;
        }


        public virtual string GetUrlPrefix()
        {
            return UrlPref;
        }

        public virtual void BeforeParsing(ref string jsonString)
        {

        }

        public virtual void AfterParsing<T>(string jsonString, ref T reply) where T : BaseReply
        {

        }

        /// <summary>
        /// Returns false only when mapping throws. Empty json returns true and leaves the reply
        /// untouched. An error object returns true with the error fields filled in. The caller's
        /// reply should already exist, since error fields are written into it.
        /// </summary>
        public bool TryCreateReplyFromJson<T>(ref T replyFromJson, string json) where T : BaseReply
        {
            if (!string.IsNullOrEmpty(json))
            {

                if (ErrorParserJsonRps(json, ref replyFromJson))
                    return true;

                // Socket replies wrap the payload, so {"data":{"gold":5}} is parsed as {"gold":5}.
                // Without a data key, the whole text is used.
                if (TypeProtocol == Protocol.WebSocket)
                {
                    JsonData jsd = JsonMapper.ToObject(json);
                    if (jsd.Keys.Contains("data"))
                        json = jsd["data"].ToJson();
                }

                try
                {
                    // BeforeParsing may rewrite the text. AfterParsing receives the text that was
                    // actually parsed and may adjust the reply.
                    BeforeParsing(ref json);
                    replyFromJson = JsonMapper.ToObject<T>(json);
                    AfterParsing(json, ref replyFromJson);
                }

                catch (Exception e)
                {
                    Debug.Log("TryCreateReplyFromJson " + e.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when an "error" key is present, copying any code, details and message into
        /// the reply. For example, {"error":{"code":7}} sets error to 7. It also returns true when
        /// reading that object throws, keeping the fields set so far.
        /// </summary>
        public virtual bool ErrorParserJsonRps<T>(string jsonString, ref T reply) where T : BaseReply
        {
            JsonData jd = JsonMapper.ToObject(jsonString);
            try
            {
                if (jd.Keys.Contains("error"))
                {
                    JsonData jErr = jd["error"];
                    if (jErr.Keys.Contains("code"))
                        reply.error = (int)jErr["code"].GetNatural();
                    if (jErr.Keys.Contains("details"))
                        reply.details = jErr["details"].GetString();
                    if (jErr.Keys.Contains("message"))
                        reply.message = jErr["message"].GetString();
                    return true;
                }

            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
                return true;
            }
            return false;
        }

        public string GetUrlPrefixPublic()
        {
            return GetUrlPrefix();
        }

        public virtual string GetUrlWithCommand(string workUrl)
        {
            // The prefix is appended directly, with no separator added.
            return workUrl + GetUrlPrefix();
        }

        public virtual string GetJsonParams()
        {
            return GetJsonWithParams();
        }

        public string GetJsonWithParams()
        {
            return JsonMapper.ToJson(param);
        }

        public virtual string GetCommandName()
        {
            string url = GetUrlPrefix();
            // For example, "/user/login/" becomes "userlogin".
            url = url.Replace("/", string.Empty);

            return url;
        }

        /// <summary>
        /// Builds a query string from the public fields of param, in the order GetFields returns
        /// them. Scalars become name=value. Array text already carries its names from ParamHelper,
        /// so only the separator is added. For example, a=5 and ids={1,2} give
        /// "?a=5&amp;ids[]=1&amp;ids[]=2". Fields marked SkipeIfEmptyField with empty text are left
        /// out and do not use up the leading "?".
        /// </summary>
        public virtual string GetStringFromParams()
        {
            FieldInfo[] fields = param.GetType().GetFields();
            string str = string.Empty;
            var acceptedCount = 0;
            foreach (FieldInfo field in fields)
            {
                var name = field.Name;
                object value = field.GetValue(param);

                string val = ParamHelper.GetStringsFieldsFromObject(value, field);

                if (IsSkipParam(field, val))
                    continue;

                if (value != null && value.GetType().IsArray)
                {
                    if (acceptedCount == 0)
                        str += "?";
                    else
                        str += "&";
                }
                else
                {
                    if (acceptedCount == 0)
                        str += "?" + name + "=";
                    else
                        str += "&" + name + "=";
                }
                acceptedCount++;
                str += val;
            }
            return str;
        }

        bool IsSkipParam(FieldInfo fieldInfo, string str)
        {
            object[] customAttrs = fieldInfo.GetCustomAttributes(true);
            // Any SkipeIfEmptyField attribute, inherited ones included, causes the skip when the
            // text is empty.
            if (customAttrs.FirstOrDefault(o => o is SkipeIfEmptyField) != null && string.IsNullOrEmpty(str))
                return true;
            return false;
        }

        protected virtual void MakeErrorsArray()
        {

        }

        /// <summary>
        /// MakeErrorsArray runs on every lookup, so a subclass can fill the table lazily. A missing
        /// table or code gives a fixed fallback message.
        /// </summary>
        public virtual string GetErrorFromNumber(int error)
        {
            MakeErrorsArray();
            string value;
            if (errorDictionary == null || !errorDictionary.TryGetValue(error, out value))
                value = "Неизвестная ошибка.";
            return value;
        }

        /// <summary>
        /// Zero means success.
        /// </summary>
        public virtual bool IsOk(int error)
        {
            return error == 0;
        }

        /// <summary>
        /// Debug dump with one "name: value" line per public field, indented by offset tabs. A
        /// value whose class carries PrintedClass is expanded one level deeper under an unindented
        /// "name:" line. For example, offset 1 turns hp=3 into "\thp: 3\n".
        /// </summary>
        public static string DebugGetStringsFieldsFromClass<T>(T value, int offset = 0)
        {
            string str = string.Empty;
            if (value != null)
            {
                FieldInfo[] fields = value.GetType().GetFields();
                foreach (FieldInfo field in fields)
                {
                    var name = field.Name;
                    object valueOfField = field.GetValue(value);
                    if (IsPrintedClass(valueOfField))
                        str += name + ": \n" + DebugGetStringsFieldsFromClass(valueOfField, offset+1);
                    else
                    {
                        var stringOffset = string.Empty;
                        // Appends one tab per number in 0..offset-1.
                        PrettyJson.ForEach(Enumerable.Range(0, offset), (int ii) =>
                        {
                            stringOffset += "\t";
                        });
                        str += stringOffset + name + ": " + ParamHelper.GetStringsFieldsFromObject(valueOfField, null) + "\n";
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// True only for a non-null value whose runtime type carries PrintedClass.
        /// </summary>
        private static bool IsPrintedClass(object value)
        {
            Attribute attribute = null;
            if (value != null)
                attribute = Attribute.GetCustomAttribute(value.GetType(), typeof(PrintedClass));
            return attribute != null;
        }
    }
}
