// Stand-in for GameSparks.Core.GSRequestData, the GameSparks SDK's writable GSData (fluent Add* setters).
using System.Collections.Generic;

namespace GameSparks.Core
{
    /// <summary>
    /// GSData that can be filled; every Add* sets (or replaces) the key and returns this object.
    /// </summary>
    public class GSRequestData : GSData
    {
        public GSRequestData()
        {
        }

        public GSRequestData(IDictionary<string, object> data) : base(data)
        {
        }

        public GSRequestData Add(string paramName, object value)
        {
            data[paramName] = value;
            return this;
        }

        public GSRequestData AddString(string paramName, string value)
        {
            return Add(paramName, value);
        }

        public GSRequestData AddNumber(string paramName, long value)
        {
            return Add(paramName, value);
        }

        public GSRequestData AddStringList(string paramName, List<string> value)
        {
            return Add(paramName, value);
        }
    }
}
