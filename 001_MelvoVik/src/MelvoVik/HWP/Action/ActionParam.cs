/*
 * Holds an action's arguments as a string-keyed dictionary that round-trips through JSON with
 * Newtonsoft.Json. The attached HWP instance is left out by [JsonIgnore], and the lookups return
 * null or false for a missing key instead of throwing.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace MelvoVik.HWP.Action
{
    // 채점 엔진 인자 클래스
    public class ActionParam : Dictionary<string, object>
    {
        // HWP 인스턴스
        [JsonIgnore]
        public HWP Instance
        {
            get;
            set;
        }

        // 생성자 - 디폴트
        public ActionParam()
        {
        }

        // 매개변수를 리턴.
        public object GetParameter(string _key)
        {
            if (ContainsKey(_key))
                return this[_key];
            return null;
        }

        // 매개변수를 boolean 값으로 리턴
        public bool GetParameterAsBool(string _key)
        {
            // A value that Convert.ToBoolean cannot handle, such as the string "yes", throws
            // inside the try and is reported as false.
            try {
                if (ContainsKey(_key))
                    return Convert.ToBoolean(this[_key]);
                return false;
            }
            catch { return false; }
        }
        
        // 액션을 직렬화
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        // 액션을 역직렬화
        public static ActionParam Deserialize(string _json)
        {
            return JsonConvert.DeserializeObject<ActionParam>(_json);
        }
    }
}
