/*
 * Loads JSON config tables into typed objects, one dictionary per type keyed by _id. Each loader
 * takes text from a Unity Resources asset or from decrypted text and creates one instance of the
 * requested subclass per array element. LoadItem fills that instance's [Config] fields by
 * reflection, and PostprocessData runs before the instance is added to the table. LoadItem
 * converts scalars through GetBaseDataField and recurses into nested objects and lists.
 * GetConfigList2 and GetConfigListFormData share a static cache keyed by type name, while
 * GetConfigList bypasses it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MiniJSON;

public abstract class ConfigBase
{
    #region unserialize
    /// <summary>
    /// Table key for each row; when two rows share an _id the first is kept and the second is only
    /// logged.
    /// </summary>
    [Config("")]
    public int _id;

    /// <summary>
    /// Loaders create subclasses with Activator.CreateInstance(type), which needs a public
    /// parameterless constructor on each subclass.
    /// </summary>
    protected ConfigBase() { }

    /// <summary>
    /// Tables cached by the config type's simple name, e.g. "EquConfig", then by _id; a table is
    /// stored only after its whole text loaded without an exception.
    /// </summary>
    private static Dictionary<string, Dictionary<int, ConfigBase>> m_configDataList = new Dictionary<string, Dictionary<int, ConfigBase>>();
    
    /// <summary>
    /// Called after all attribute has been initializes
    /// </summary>
    protected virtual void PostprocessData()
    { }

    /// <summary>
    /// Example: "3,5,8" gives {3, 5, 8}; an empty piece as in "1,,2", or an empty string, makes
    /// int.Parse throw FormatException.
    /// </summary>
    public static int[] ParseIds(string _idstr, char _parseChar = ',')
    {
        string[] idArr = _idstr.Split(_parseChar);
        int[] ids = new int[idArr.Length];
        for (int i = 0; i < idArr.Length; i++)
            ids[i] = int.Parse(idArr[i]);
        return ids;
    }

    /// <summary>
    /// Converts one deserialized value to a scalar field type, and a null value falls back to the
    /// attribute's default for that type. A value kind that a branch does not handle drops to the
    /// last line, which returns ObjectDefaultValue or null. LoadItem takes a null result to mean
    /// the field needs list or class handling.
    /// </summary>
    public static object GetBaseDataField(System.Type _type, object _sd, ConfigAttribute _configAttr)
    {
        if (_type == typeof(int))
        {
            // For int and long, a string is handled like a missing value and yields the default.
            if (_sd != null && !(_sd is string))
            {
                // Floats are floored, not rounded: 2.7 gives 2 and -0.5 gives -1; long and double
                // values match no case and reach the final return.
                if (_sd is int) { return (int)_sd; }
                else if (_sd is float) { return (int)Mathf.FloorToInt((float)_sd); }
            }
            else
            {
                return _configAttr != null ? _configAttr.IntDefaultValue : 0;
            }
        }
        else if (_type == typeof(long))
        {
            if (_sd != null && !(_sd is string))
            {
                // Casts truncate toward zero, so 2.7 gives 2 and -2.7 gives -2.
                if (_sd is long) { return (long)_sd; }
                else if (_sd is int) { return (long)(int)_sd; }
                else if (_sd is float) { return (long)(float)_sd; }
                else if (_sd is double) { return (long)(double)_sd; }
            }
            else
            {
                return _configAttr != null ? _configAttr.LongDefaultValue : 0;
            }
        }
        else if (_type == typeof(float))
        {
            // A string or any other unhandled kind reaches the final return instead of the float
            // default.
            if (_sd != null)
            {
                if (_sd is float) { return (float)_sd; }
                else if (_sd is int) { return (float)(int)_sd; }
            }
            else
            {
                return _configAttr != null ? _configAttr.FloatDefaultValue : 0;
            }
        }
        else if (_type == typeof(double))
        {
            if (_sd != null)
            {
                if (_sd is double) { return (double)_sd; }
                else if (_sd is float) { return (double)(float)_sd; }
                else if (_sd is int) { return (double)(int)_sd; }
                else if (_sd is long) { return (double)(long)_sd; }
            }
            else
            {
                return _configAttr != null ? _configAttr.FloatDefaultValue : 0;
            }
        }
        else if (_type == typeof(string))
        {
            if (_sd != null)
            {
                return _sd.ToString();
            }
            else
            {
                return _configAttr != null ? _configAttr.StringDefaultValue : string.Empty;
            }
        }
        else if (_type == typeof(bool))
        {
            if (_sd != null)
            {
                // A string counts as true only when it equals "true" ignoring case, so "1" or
                // "yes" give false.
                if (_sd is bool) { return (bool)_sd; }
                else if (_sd is int) { return ((int)_sd) != 0; }
                else if (_sd is string) { return ((string)_sd).Equals("true", StringComparison.OrdinalIgnoreCase);}
            }
            else
            {
                return _configAttr != null ? _configAttr.BoolDefaultValue : false;
            }
        }
        else if (_type.IsEnum)
        {
            // Only an int naming a defined member converts, e.g. 2 for members 0 to 2; anything
            // else reaches the final return.
            if (_sd != null && _sd is int)
            {
                int iV = (int)_sd;
                if (System.Enum.IsDefined(_type, iV)) { return System.Enum.ToObject(_type, iV); }
            }
        }
         
        return _configAttr != null ? _configAttr.ObjectDefaultValue : null;
    }

    /// <summary>
    /// Fills the [Config]-marked public fields of _obj from one JSON object, looking values up by
    /// field name and taking defaults from the first ConfigAttribute found. Class values and list
    /// elements are filled by recursive calls, so their own fields need [Config] to be read.
    /// </summary>
    static void LoadItem(object _obj, Dictionary<string, object> json)
    {
        FieldInfo[] fis = _obj.GetType().GetFields();
        foreach (FieldInfo fieldInfo in fis)
        {
            object[] attrs = fieldInfo.GetCustomAttributes(typeof(ConfigAttribute), true);
            if (attrs == null || attrs.Length == 0) { continue; }   // 不含ConfigAttribute的属性不管

            if (attrs[0] is ConfigAttribute)
            {
                ConfigAttribute configAttr = (ConfigAttribute)attrs[0];
                // A missing key resets the field to its attribute default, overwriting any value
                // set by a field initializer; List fields are left as they are.
                if (!json.ContainsKey(fieldInfo.Name))
                {          
                    //这里如果json文件是string[][]的类型,
                    //加载的serializedData还是object[][]
                    //会导致报错
                    if (!fieldInfo.FieldType.IsGenericType || fieldInfo.FieldType.GetGenericTypeDefinition() != typeof(List<>))
                        fieldInfo.SetValue(_obj, GetBaseDataField(fieldInfo.FieldType, null, configAttr));
                        
                    continue;
                }

                object serializedData = json[fieldInfo.Name];
                
                object baseField = GetBaseDataField(fieldInfo.FieldType, serializedData, configAttr);
                if(baseField != null)
                {
                    fieldInfo.SetValue(_obj, baseField);
                }
                else if (fieldInfo.FieldType.IsGenericType && fieldInfo.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // The value must be a List<object>, and the field must already hold a list:
                    // Add is looked up on that instance and rows are appended after its current
                    // items.
                    if (serializedData is System.Collections.IList)
                    {
                        List<object> serializedIList = (List<object>)serializedData;
                        Type genericArg = fieldInfo.FieldType.GetGenericArguments()[0];
                        object list = fieldInfo.GetValue(_obj);
                        var method = list.GetType().GetMethod("Add");
                        for (int row = 0; row < serializedIList.Count; row++)
                        {
                            object obj = serializedIList[row];
                            // Null rows are skipped, so [1, null, 2] adds two items.
                            if (obj == null) { continue; }

                            // Non-string class elements are created with a parameterless
                            // constructor and filled from their own JSON object; other elements
                            // convert with the field's attribute defaults.
                            if (genericArg.IsClass && genericArg != typeof(string))
                            {
                                object entry = Activator.CreateInstance(genericArg);
                                LoadItem(entry, (Dictionary<string, object>)obj);
                                method.Invoke(list, new object[] { entry });
                            }
                            else
                            {
                                baseField = GetBaseDataField(genericArg, obj, configAttr);
                                method.Invoke(list, new object[] { baseField });
                            }
                        }
                    }
                }
                else if (fieldInfo.FieldType.IsClass)
                {
                    //读取到直接是dic的
                    object classValue; 
                    // A Dictionary<string, object> field takes the deserialized object as is; any
                    // other class type gets a new instance filled recursively from the JSON
                    // object.
                    if (fieldInfo.FieldType.Equals(typeof(Dictionary<string, object>)))
                    {
                        classValue = serializedData;
                    }
                    else
                    {
                        classValue = Activator.CreateInstance(fieldInfo.FieldType);
                        LoadItem(classValue, (Dictionary<string, object>)serializedData);
                    }
                    fieldInfo.SetValue(_obj, classValue);
                }
            }
        }
    }

    /// <summary>
    /// Returns the row with the given id, loading T's table on first use; a negative id or an
    /// unknown id gives null.
    /// </summary>
    public static T GetConfig2<T>(int _id) where T : ConfigBase
    {
        if (_id < 0) { return null; }

        var list = GetConfigList2<T>();
        if (list.ContainsKey(_id))
        {
            return (T)list[_id];
        }

        return null;
    }

    /// <summary>
    /// Returns T's cached table, loading it on first use from the Resources asset "Config/" plus
    /// the type name, e.g. "Config/EquConfig".
    /// </summary>
    public static Dictionary<int, ConfigBase> GetConfigList2<T>() where T : ConfigBase
    {
        Type type = typeof(T);
        Dictionary<int, ConfigBase> list = null;

        if (!m_configDataList.ContainsKey(type.Name))
        {
            list = new Dictionary<int, ConfigBase>();

            string filePath = "Config/" + type.Name;
            try
            {
                TextAsset file = (TextAsset)Resources.Load(filePath);
                // Resources.Load gives null for a missing asset, so reading text throws and is
                // caught like an empty file.
                if (String.IsNullOrEmpty(file.text))
                {
                    throw new Exception("Config File [" + filePath + "] is empty or not exist!");
                }

                // The text must be a JSON array of objects; another shape throws on the cast or on
                // the null result and aborts the load.
                var jsonTexts = Json.Deserialize(file.text) as List<object>;
                for (int i = 0; i < jsonTexts.Count; i++)
                {
                    var item = (Dictionary<string, object>)jsonTexts[i];

                    ConfigBase entry = (ConfigBase)Activator.CreateInstance(type);

                    LoadItem(entry, item);
                    entry.PostprocessData();

                    if (!list.ContainsKey(entry._id))
                        list.Add(entry._id, entry);
                    else
                        Debug.LogError(type.Name + " has same id:" + entry._id);
                }

                // Because caching waits for every row, a failed load stores nothing and the next
                // call retries; the catch returns null, not an empty table.
                m_configDataList.Add(type.Name, list);
            }
            catch (Exception e)
            {
                Debug.LogError("Load Config '" + filePath + "' error :" + e.Message + "\n" + e.StackTrace);
                return null;
            }
        }
        else
        {
            list = m_configDataList[type.Name];
        }

        return list;
    }

    /// <summary>
    /// Builds T's table from encrypted text via Utils.DecryptDES and shares the cache with
    /// GetConfigList2. Once either method has cached T, the cached table is returned, and the new
    /// text is decrypted but not parsed.
    /// </summary>
    public static Dictionary<int, ConfigBase> GetConfigListFormData<T>(string dataText) where T : ConfigBase
    {
        dataText = Utils.DecryptDES(dataText, "");
        Type type = typeof(T);
        Dictionary<int, ConfigBase> list = null;

        if (!m_configDataList.ContainsKey(type.Name))
        {
            list = new Dictionary<int, ConfigBase>();

            string filePath = type.Name;
            try
            {
                if (String.IsNullOrEmpty(dataText))
                {
                    throw new Exception("Config File [" + filePath + "] is empty or not exist!");
                }

                var jsonTexts = Json.Deserialize(dataText) as List<object>;
                for (int i = 0; i < jsonTexts.Count; i++)
                {
                    var item = (Dictionary<string, object>)jsonTexts[i];

                    ConfigBase entry = (ConfigBase)Activator.CreateInstance(type);

                    LoadItem(entry, item);
                    entry.PostprocessData();

                    if (!list.ContainsKey(entry._id))
                        list.Add(entry._id, entry);
                    else
                        Debug.LogError(type.Name + " has same id:" + entry._id);
                }

                m_configDataList.Add(type.Name, list);
            }
            catch (Exception e)
            {
                Debug.LogError("Load Config '" + filePath + "' error :" + e.Message + "\n" + e.StackTrace);
                return null;
            }
        }
        else
        {
            list = m_configDataList[type.Name];
        }

        return list;
    }

    /// <summary>
    /// Loads from any Resources path without reading or filling the cache, so each call rereads the
    /// asset and returns a new dictionary.
    /// </summary>
    public static Dictionary<int, ConfigBase> GetConfigList<T>(string path) where T : ConfigBase
    {
        Type type = typeof(T);
        Dictionary<int, ConfigBase> list = new Dictionary<int, ConfigBase>();

        string filePath = path;
        try
        {
            TextAsset file = (TextAsset)Resources.Load(filePath);
            if (String.IsNullOrEmpty(file.text))
            {
                throw new Exception("Config File [" + filePath + "] is empty or not exist!");
            }
            var jsonTexts = Json.Deserialize(file.text) as List<object>;
            for (int i = 0; i < jsonTexts.Count; i++)
            {
                var item = (Dictionary<string, object>)jsonTexts[i];

                ConfigBase entry = (ConfigBase)Activator.CreateInstance(type);

                LoadItem(entry, item);
                entry.PostprocessData();

                if (!list.ContainsKey(entry._id))
                    list.Add(entry._id, entry);
                else
                    Debug.LogError(type.Name + " has same id:" + entry._id);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Load Config '" + filePath + "' error :" + e.Message + "\n" + e.StackTrace);
            return null;
        }

        return list;
    }
    #endregion
}
