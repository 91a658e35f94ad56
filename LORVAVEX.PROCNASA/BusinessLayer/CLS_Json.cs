using System;
using System.Web.Script.Serialization;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// JSON text of the suite's objects (JavaScriptSerializer): an object read back as Type object
    /// comes as a Dictionary&lt;string, object&gt;, and an array as object[].
    /// </summary>
    public static class CLS_Json
    {
        public static string SerializeObject(object Value)
        {
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(Value);
        }

        public static object DeserializeObject(string Json, Type TargetType)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            return TargetType == typeof(object) ? serializer.DeserializeObject(Json) : serializer.Deserialize(Json, TargetType);
        }
    }
}
