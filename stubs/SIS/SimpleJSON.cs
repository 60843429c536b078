// Replacement for Simple IAP System (SimpleJSON): JSONNode and JSONData as SIS ships them - a value kept as its string, read as a string or an int.
using System.Globalization;

namespace SimpleJSON
{
    /// <summary>A JSON value. Converts to its string value (null for a null node); AsInt parses it (0 when it is no integer).</summary>
    public abstract class JSONNode
    {
        public abstract string Value { get; }

        public virtual int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
        }

        public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }
    }

    /// <summary>A single value: a string, or an int kept as its digits.</summary>
    public class JSONData : JSONNode
    {
        readonly string data;

        public JSONData(string aData) { data = aData; }

        public JSONData(int aData) { data = aData.ToString(CultureInfo.InvariantCulture); }

        public override string Value { get { return data; } }
    }
}
