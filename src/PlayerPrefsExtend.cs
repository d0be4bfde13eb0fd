using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Stores an object's fields under keys "name.field" and reads them back into a new T.
/// Type.GetFields() without flags returns public fields only, so private fields and properties are
/// never stored.
/// </summary>
public static class PlayerPrefsExtend
{
    /// <summary>
    /// PlayerPrefs通用存储
    /// </summary>
    /// <param name="name"></param>
    /// <param name="o"></param>
    public static void Save(string name, object o)
    {
        Type t = o.GetType();
        FieldInfo[] localFields = t.GetFields();
        for (int loop_e = 0; loop_e < localFields.Length; loop_e++)
        {
            // Example: Save("cfg", configs) writes "cfg.music", "cfg.sound" and so on. GetValue
            // must be given the same name to find them.
            var fieldInfoName = name + "." + localFields[loop_e].Name;
            // Matched on the CLR type name. Fields of any unlisted type, bool included, are
            // skipped on both save and load.
            switch (localFields[loop_e].FieldType.Name)
            {
                case "String":
                    // A null string is stored as empty, so the fields after it are still saved.
                    CryptoPrefs.SetString(fieldInfoName, Convert.ToString(localFields[loop_e].GetValue(o)));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // Converted, not unboxed, so a long field is stored as an int too.
                    CryptoPrefs.SetInt(fieldInfoName, Convert.ToInt32(localFields[loop_e].GetValue(o)));
                    break;
                case "Float":
                case "Single":
                    CryptoPrefs.SetFloat(fieldInfoName, (float)localFields[loop_e].GetValue(o));
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// PlayerPrefs通用取值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <returns></returns>
    public static T GetValue<T>(string name) where T : new()
    {
        // Starts from constructor defaults, then overwrites every handled field. A field never
        // saved gets the fallback (empty string or 0), not its initializer.
        T t = new T();
        var tt = t.GetType();
        var localFileds = tt.GetFields();
        for (int loop_e = 0; loop_e < localFileds.Length; loop_e++)
        {
            var fieldInfoName = name + "." + localFileds[loop_e].Name;
            switch (localFileds[loop_e].FieldType.Name)
            {
                case "String":
                    localFileds[loop_e].SetValue(t, CryptoPrefs.GetString(fieldInfoName, string.Empty));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    localFileds[loop_e].SetValue(t, Convert.ChangeType(CryptoPrefs.GetInt(fieldInfoName, 0), localFileds[loop_e].FieldType));
                    break;
                case "Float":
                case "Single":
                    localFileds[loop_e].SetValue(t, CryptoPrefs.GetFloat(fieldInfoName, 0));
                    break;
                default:
                    break;
            }
        }
        return t;
    }
}
