/*
 * Supplies override parameters from a list of key/value pairs edited in the inspector, turned into
 * a dictionary on first access and cached after that.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// will override depending on a manual list
/// </summary>
namespace Zaltarex.UI
{
    public class ManualUIParamsOverride : UIParamsOverride
    {
        [Serializable]
        public class KeyValuePair
        {
            public string key, value;
        }
        public KeyValuePair[] manualParameters;
        private Dictionary<string, string> newParameters;

        public override Dictionary<string, string> NewParameters
        {
            get
            {
                // Built only once, so later edits to manualParameters are not picked up. Duplicate
                // keys keep the last value; for example, [a=1, a=2] gives a=2.
                if(newParameters == null)
                {
                    newParameters = new Dictionary<string, string>();
                    foreach (var item in manualParameters)
                    {
                        newParameters[item.key] = item.value;
                    }
                }
                return newParameters;
            }
        }
    }
}
