// Stand-in for the Flurry analytics SDK: no analytics service here, every event is kept in a list and written to the log.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Analytics
{
    public enum LogLevel
    {
        All,
        None
    }

    public interface IAnalytics
    {
        void SetLogLevel(LogLevel level);
        void StartSession(string iosApiKey, string androidApiKey);
        void LogEvent(string eventName, Dictionary<string, string> parameters);
        void BeginLogEvent(string eventName);
        void EndLogEvent(string eventName);
    }

    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(obj);
                        instance = obj.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public readonly List<string> events = new List<string>();
        public LogLevel logLevel = LogLevel.All;

        public void SetLogLevel(LogLevel level)
        {
            logLevel = level;
        }

        /// <summary>
        /// Both keys are ignored and no session is started, so events are recorded whether or not
        /// this was called. The Flurry SDK, by contrast, starts an analytics session using the API
        /// key for the running platform.
        /// </summary>
        public void StartSession(string iosApiKey, string androidApiKey)
        {
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            StringBuilder line = new StringBuilder(eventName);
            if (parameters != null)
            {
                line.Append(" {");
                bool first = true;
                foreach (KeyValuePair<string, string> pair in parameters)
                {
                    if (!first)
                        line.Append(", ");
                    line.Append(pair.Key).Append('=').Append(pair.Value);
                    first = false;
                }
                line.Append('}');
            }
            Record(line.ToString());
        }

        public void BeginLogEvent(string eventName)
        {
            Record("begin " + eventName);
        }

        public void EndLogEvent(string eventName)
        {
            Record("end " + eventName);
        }

        private void Record(string line)
        {
            events.Add(line);
            if (logLevel != LogLevel.None)
                UnityEngine.Debug.Log("Flurry: " + line);
        }
    }

    public static class FlurryAndroid
    {
        public static void SetLogEnabled(bool enabled)
        {
        }
    }
}
