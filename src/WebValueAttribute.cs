/*
 * Attaches a web value name string to a property.
 */
using System;
// Web数据同步
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public class WebValueAttribute : Attribute
{
    public string webValueName { get; set; }
}
