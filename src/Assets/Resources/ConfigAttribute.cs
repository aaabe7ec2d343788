// 配置表字段标记：ConfigBase 只读取带 [Config] 的字段，表里缺这一列时用这里的默认值。
using System;

/// <summary>
/// At most one per field.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class ConfigAttribute : Attribute
{
    public int IntDefaultValue;
    public long LongDefaultValue;
    public float FloatDefaultValue;
    public string StringDefaultValue = string.Empty;
    public bool BoolDefaultValue;
    // 其它类型（枚举、列表、类）缺省时为 null：ConfigBase 靠这个 null 去走列表/类的读取分支
    public object ObjectDefaultValue;

    /// <summary>
    /// With no argument the numeric defaults are 0, the bool default is false and the string
    /// default is empty.
    /// </summary>
    public ConfigAttribute()
    {
    }

    // [Config("")]：字符串的默认值
    public ConfigAttribute(string _defaultValue)
    {
        StringDefaultValue = _defaultValue;
    }

    // [Config(1)]：数值的默认值
    public ConfigAttribute(int _defaultValue)
    {
        // Every numeric default and the bool are filled from the one int, so [Config(1)] gives 1,
        // 1L, 1f and true; the string default stays empty.
        IntDefaultValue = _defaultValue;
        LongDefaultValue = _defaultValue;
        FloatDefaultValue = _defaultValue;
        BoolDefaultValue = _defaultValue != 0;
    }
}
