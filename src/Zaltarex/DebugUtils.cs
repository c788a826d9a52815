/*
 * Wraps Unity's Debug logging and line drawing in static helpers, and builds dotted hierarchy
 * paths for Transforms. Each logging and drawing method has a Conditional attribute, so its calls
 * and their argument expressions are compiled out unless the caller's build defines the matching
 * symbol (DEBUG_LOG, GAMEPLAY_DEBUG, MSG_DEBUG, BI_DEBUG or UI_DEBUG). Most log lines are prefixed
 * with Time.realtimeSinceStartup to two decimals. The OnThread variants instead measure DateTime
 * elapsed since the shared LogStartTime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Zaltarex.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Zaltarex
{
    public static class DebugUtils
    {
        #region LOGS

        /// <summary>
        /// Keeps its default value until LogStartTime first runs; after that it is only read.
        /// </summary>
        private static DateTime _startTime;
        private static volatile bool hasStarted = false;

        /// <summary>
        /// The clock starts at the first OnThread or ErrorOnThread call, not at app launch. Later
        /// reads return that same first value. The flag is set only after the time, so another
        /// thread that sees it set also sees the time.
        /// </summary>
        private static DateTime LogStartTime
        {
            get
            {
                if (!hasStarted)
                {
                    _startTime = DateTime.Now;

                    hasStarted = true;
                }

                return _startTime;
            }
        }

        [Conditional("DEBUG_LOG")]
        public static void Assert(bool condition, string message = null)
        {
            if (!condition)
            {
                // A null message gives the standard Exception default text. Because of
                // Conditional, the condition expression is not evaluated at all in builds without
                // DEBUG_LOG, so any side effects in it vanish there.
                throw new Exception(message);
            }
        }

        [Conditional("DEBUG_LOG")]
        public static void WarningAssert(bool condition, string message)
        {
            if (!condition)
            {
            }
        }

        [Conditional("DEBUG_LOG")]
        public static void Log<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            if (dict == null)
            {
                return;
            }

            if (dict.Count != 0)
            {
                foreach (KeyValuePair<TKey, TValue> keyValuePair in dict)
                {
                }
            }
        }

        [Conditional("DEBUG_LOG")]
        public static void Log(object message)
        {
            // The "0.00" format rounds seconds to two places, so 3.14159 gives "3.14: message". A
            // null message concatenates as an empty string, giving "3.14: ".
            Debug.Log(Time.realtimeSinceStartup.ToString("0.00") + ": " + message);
        }

        [Conditional("DEBUG_LOG")]
        public static void LogWarning(object message, UnityEngine.Object context = null)
        {
            // The context object is handed to Unity so selecting the entry in the Console can ping
            // that object.
            Debug.LogWarning(Time.realtimeSinceStartup.ToString("0.00") + ": " + message, context);
        }

        [Conditional("DEBUG_LOG")]
        public static void LogOnThread(object message)
        {
            // DateTime.Now on the left is read before LogStartTime, so on the very first call the
            // start is set just after it and the span shows about zero. The TimeSpan prints in its
            // default form, e.g. "00:00:01.5000000: message" one and a half seconds later.
            var currentTime = DateTime.Now - LogStartTime;
            Debug.Log(currentTime + ": " + message);
        }

        [Conditional("DEBUG_LOG")]
        public static void LogErrorOnThread(object message)
        {
            var currentTime = DateTime.Now - LogStartTime;
            Debug.LogError(currentTime + ": " + message);
        }

        [Conditional("GAMEPLAY_DEBUG")]
        public static void LogGame(object message)
        {
            Debug.Log(Time.realtimeSinceStartup.ToString("0.00") + ": " + message);
        }

        [Conditional("MSG_DEBUG")]
        public static void LogMessagesSystem(object message)
        {
            // Unity's Console renders the color rich-text tags. Messages go out at warning level
            // even though they are informational.
            var coloredMessage = "<color=teal>" + message + "</color>";
            Debug.LogWarning(Time.realtimeSinceStartup.ToString("0.00") + ": " + coloredMessage);
        }

        [Conditional("MSG_DEBUG")]
        public static void LogMessagesSystemIf(bool condition, object message)
        {
            // The condition is only checked in MSG_DEBUG builds; elsewhere neither argument is
            // evaluated.
            if (condition)
            {
                var coloredMessage = "<color=teal>" + message + "</color>";
                Debug.LogWarning(Time.realtimeSinceStartup.ToString("0.00") + ": " + coloredMessage);
            }
        }

        [Conditional("BI_DEBUG")]
        public static void LogBI(object message)
        {
            // Same prefix as Log, tinted aqua and logged at normal level.
            var coloredMessage = "<color=aqua>" + message + "</color>";
            Debug.Log(Time.realtimeSinceStartup.ToString("0.00") + ": " + coloredMessage);
        }

        [Conditional("BI_DEBUG")]
        public static void LogBI<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
        }

        [Conditional("UI_DEBUG")]
        public static void LogUI(object message)
        {
            Debug.Log(Time.realtimeSinceStartup.ToString("0.00") + ": " + message);
        }

        [Conditional("UI_DEBUG")]
        public static void LogUI<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
        }

        [Conditional("DEBUG_LOG")]
        public static void LogError<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            if (dict == null)
            {
                return;
            }

            if (dict.Count != 0)
            {
                foreach (KeyValuePair<TKey, TValue> keyValuePair in dict)
                {
                }
            }
        }

        [Conditional("DEBUG_LOG")]
        public static void LogError(object message, UnityEngine.Object context = null)
        {
            // Same prefix format as Log, but at error level with an optional context object.
            Debug.LogError(Time.realtimeSinceStartup.ToString("0.00") + ": " + message, context);
        }

        [Conditional("DEBUG_LOG")]
        public static void LogCollection<T>(string name, IEnumerable<T> collection)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int count = 0;
            foreach (T item in collection)
            {
                stringBuilder.Append("\t").AppendLine(item.ToString());
                count++;
            }
        }

        #endregion

        #region DEBUG DRAWING

        [Conditional("DEBUG_LOG")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            // Without a duration Unity shows the line for a single frame in the Scene view.
            Debug.DrawLine(start, end, color);
        }

        [Conditional("DEBUG_LOG")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
            // The duration is in seconds.
            Debug.DrawLine(start, end, color, duration);
        }

        [Conditional("DEBUG_LOG")]
        public static void DrawCross(Vector3 position, float size, Color color)
        {
            Vector3 start = position;
            start.x -= size;
            Vector3 end = position;
            end.x += size;
            start = position;
            start.y -= size;
            end = position;
            end.y += size;
        }

        [Conditional("DEBUG_LOG")]
        public static void DrawCross(Vector3 position, float size, Color color, float duration)
        {
            Vector3 start = position;
            start.x -= size;
            Vector3 end = position;
            end.x += size;
            start = position;
            start.y -= size;
            end = position;
            end.y += size;
        }

        [Conditional("DEBUG_LOG")]
        public static void DrawCircle(Vector3 position, float radius, Color color)
        {
            // Starts at the point radius above the centre. The cast to Vector3 sets z to 0, so the
            // ring lies in the XY plane at position.z.
            var direction = Vector2.up * radius;
            var start = position + (Vector3)direction;
            var end = start;

            // Twenty steps of 18 degrees make 360, so the last end lands back on the first start
            // point.
            for (var i = 0; i < 20; i++)
            {
                direction = MathsUtils.RotateInDegrees(direction, 18);
                start = end;
                end = position + (Vector3)direction;
            }
        }

        [Conditional("DEBUG_LOG")]
        public static void DrawCircle(Vector3 position, float radius, Color color, float duration)
        {
            var direction = Vector2.up * radius;
            var start = position + (Vector3)direction;
            var end = start;

            for (var i = 0; i < 20; i++)
            {
                direction = MathsUtils.RotateInDegrees(direction, 18);
                start = end;
                end = position + (Vector3)direction;
            }
        }

        public static string GetPathToTransform(Transform obj, int maxLevels = 5)
        {
            // maxLevels counts how many names appear. For Root/A/B/C, calling on C with 2 gives
            // "B.C". Any value of 1 or less returns only the object's own name.
            if ((maxLevels <= 1) || (obj.parent == null))
            {
                return obj.name;
            }

            // Recursing into the parent first puts ancestors on the left, with the object's own
            // name last.
            return GetPathToTransform(obj.parent, maxLevels - 1) + "." + obj.name;
        }

        public static string GetPathToTransform(Transform obj, string stopAtName)
        {
            // Only ancestor names are compared, and the matching ancestor is left out. For
            // Canvas/Panel/Button with "Canvas", Button gives "Panel.Button". If no ancestor
            // matches, the path runs up to the root.
            if ((obj.parent == null) || (obj.parent.name == stopAtName))
            {
                return obj.name;
            }

            return GetPathToTransform(obj.parent, stopAtName) + "." + obj.name;
        }

        #endregion
    }
}
