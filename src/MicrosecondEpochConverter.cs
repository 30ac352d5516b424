/*
 * Newtonsoft.Json converter storing DateTime as a number of milliseconds since the Unix epoch in
 * UTC.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class MicrosecondEpochConverter : DateTimeConverterBase
{
    static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        DateTime dt = (DateTime)value;
        // Example: 1970-01-01 00:00:01 UTC is written as 1000; local times are converted to UTC
        // first.
        writer.WriteRawValue(((dt.ToUniversalTime() - _epoch).TotalMilliseconds).ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.Value == null) { return null; ; }
        // The result is converted back to local time.
        return _epoch.AddMilliseconds(Convert.ToDouble(reader.Value)).ToLocalTime();
    }
}
