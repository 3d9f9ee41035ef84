// Stand-in for the analytics SDK: each custom event and its parameters go to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AnalytiAll
{
    public class EventManager
    {
        public static void Custom(string name, Dictionary<string, string> parameters)
        {
            Debug.Log("Analytics " + name + " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
