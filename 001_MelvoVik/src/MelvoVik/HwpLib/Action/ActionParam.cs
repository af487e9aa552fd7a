/*
 * Holds an action's named settings in a string-keyed dictionary that round-trips through JSON; a
 * missing key gives null or false instead of throwing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MelvoVik.HwpLib.Action
{
    public class ActionParam : Dictionary<string, object>
    {
        /// <summary>
        /// Left out of the JSON, so Deserialize returns an object whose Instance stays null until a
        /// caller sets it.
        /// </summary>
        [JsonIgnore]
        public CheckMachine Instance { get; set; }

        public ActionParam()
        {
        }

        public object GetParameter(string _key)
        {
            if (ContainsKey(_key))
                return this[_key];
            else return null;
        }

        /// <summary>
        /// A value Convert cannot read as a boolean, such as the string "yes", is caught and gives
        /// false, just like a missing key.
        /// </summary>
        public bool GetParameterAsBool(string _key)
        {
            try
            {
                if (ContainsKey(_key))
                    return Convert.ToBoolean(this[_key]);
                else return false;
            }
            catch
            {
                return false;
            }
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ActionParam Deserialize(string _json)
        {
            return JsonConvert.DeserializeObject<ActionParam>(_json);
        }
    }
}
