/*
 * Name/value pair that renders as name=value, with both parts percent-encoded and null shown as
 * empty. Example: "a b" and "x&y" give a%20b=x%26y.
 */
using System;
using System.Collections.Generic;

public class TrackingParameter
{
    public TrackingParameter(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }

    public string Value { get; set; }

    public override string ToString()
    {
        return String.Format("{0}={1}", (Name == null ? string.Empty : Uri.EscapeDataString(Name)), (Value == null ? string.Empty : Uri.EscapeDataString(Value)));
    }

    public static string Build(List<TrackingParameter> parameters = null)
    {
        return string.Empty;
    }
}
