/*
 * Stores an object's public fields as separate CryptoPrefs entries and rebuilds a fresh object
 * from them. Each entry is keyed by a shared name prefix plus the field's name. Save and GetValue
 * both switch on the field's type name, so only string, int, long and float fields are handled and
 * the rest are skipped.
 */
using UnityEngine;
using System;
using System.Reflection;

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
        for (int i = 0; i < localFields.Length; i++)
        {
            // For name "Game" and field music the key is "Game.music"; GetValue must build the
            // same keys.
            var fieldInfoName = name + "." + localFields[i].Name;
            switch (localFields[i].FieldType.Name)
            {
                case "String":
                    // A null string is stored as empty, so the fields after it are still saved.
                    CryptoPrefs.SetString(fieldInfoName, Convert.ToString(localFields[i].GetValue(o)));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // Converted, not unboxed, so a long field is stored as an int too.
                    CryptoPrefs.SetInt(fieldInfoName, Convert.ToInt32(localFields[i].GetValue(o)));
                    break;
                case "Float":
                case "Single":
                    CryptoPrefs.SetFloat(fieldInfoName, (float)localFields[i].GetValue(o));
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
        // Every handled field is overwritten with the stored value or the fallback (empty string,
        // 0), so a field initializer such as -1 never survives a load.
        T t = new T();
        var localFields = t.GetType().GetFields();
        for (int i = 0; i < localFields.Length; i++)
        {
            var fieldInfoName = name + "." + localFields[i].Name;
            switch (localFields[i].FieldType.Name)
            {
                case "String":
                    localFields[i].SetValue(t, CryptoPrefs.GetString(fieldInfoName, string.Empty));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // ChangeType turns the stored int back into the field's own type, so an Int64
                    // field receives a long rather than a boxed int that SetValue would reject.
                    localFields[i].SetValue(t, Convert.ChangeType(CryptoPrefs.GetInt(fieldInfoName, 0), localFields[i].FieldType));
                    break;
                case "Float":
                case "Single":
                    localFields[i].SetValue(t, CryptoPrefs.GetFloat(fieldInfoName, 0));
                    break;
                default:
                    break;
            }
        }
        return t;
    }
}
