/*
 * Turns tab-separated text tables into lists of objects and keeps one list per row type in a
 * static dictionary keyed by the type's full name. AddAssetTable reads a text asset from
 * Resources, and AddTable parses data once per type. The first row names public fields, each later
 * row becomes a new instance filled by reflection, and the type's OnData method, if it has one,
 * runs after filling. Lookups filter the stored list by comparing the string forms of fields with
 * given values. ConvertListToData writes a list back in the same format.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;


/*	Mgr Table
 *  
 *  정보 : 해당 Mgr는 탭으로 구분된 txt 데이터를 class 리스트로 컨버트 해주기 위한 클래스 입니다.
 *  첫 행은 필드 이름이며, 리스트는 타입 이름을 키로 하는 딕셔너리에 저장 됩니다.
 */

public class MgrTable : MonoBehaviour
{
    static MgrTable s_Instance = null;

    /// <summary>
    /// Returns a MgrTable in the scene or creates one; the table data itself is static and does not
    /// depend on this instance.
    /// </summary>
    public static MgrTable Instance
    {
        get
        {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MgrTable)) as MgrTable;
			}

			if (s_Instance == null)
			{
				GameObject gameObject = new GameObject("MgrTable");
				s_Instance = gameObject.AddComponent(typeof(MgrTable)) as MgrTable;
			}
            return s_Instance;
        }
    }

    /// <summary>
    /// Each value is a List&lt;T&gt; stored as object; readers cast it back with the same T.
    /// </summary>
    public static Dictionary<string, object> m_listTable = new Dictionary<string, object>();

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public static void SetTableList<T>(List<T> tableList)
    {
        // Dictionary.Add throws if the type is already registered; AddTable and AddRow check for
        // the key first.
        string keyName = typeof(T).ToString();
        m_listTable.Add(keyName, tableList);
    }

    public static void AddAssetTable<T>(string path)
    {
        // ReadTextAsset returns null when the asset is not found.
        String data = MgrTable.ReadTextAsset(path);
        AddTable<T>(data);
    }

    public static void AddTable<T>(String data)
    {
        string keyName = typeof(T).ToString();
        // A type that is already loaded is left as it is, so later data for that type is ignored.
        if (!m_listTable.ContainsKey(keyName))
            SetTableList<T>(ConvertDataToList<T>(data));
    }

    public static string ReadTextAsset(string path)
    {
        TextAsset textAsset = Resources.Load(path) as TextAsset;

        if (textAsset != null)
        {
            return textAsset.text;
        }
        return null;
    }

    private static List<T> ConvertDataToList<T>(string data)
    {
        Type type = typeof(T);

        List<T> list = new List<T>();

        // Windows line endings are normalized so that the last column does not keep a trailing
        // "\r".
        data = data.Replace("\r\n", "\n");
        // for Window problem.
        string[] rows = data.Split("\n"[0]);
        string[] columns = rows[0].Split("\t"[0]);
        // The header row is blanked, so the loop below skips it along with empty lines such as the
        // one after a trailing newline.
        rows[0] = string.Empty;
        foreach (string item in rows)
        {
            if (item == string.Empty || item == null)
                continue;

            // Using tabs
            string[] row = item.Split("\t"[0]);
            // Each row type needs a public parameterless constructor.
            object myClass = Activator.CreateInstance(type);
            for (int i = 0; i < columns.Length; i++)
            {
                FieldInfo field;
                string fieldType = string.Empty;
                try
                {
                    // Columns are matched by position: row[i] fills the public field named by
                    // header column i. Example: header "id\tname" and row "3\tCoin" set id to 3
                    // and name to "Coin".
                    field = myClass.GetType().GetField(columns[i]);
                    fieldType = field.FieldType.Name;

                    // Only string, float, int and long fields are filled; other field types keep
                    // their defaults. Floats parse with the invariant culture, so "1.5" reads the
                    // same in every locale.
                    if (fieldType == "String")
                        field.SetValue(myClass, row[i]);
                    else if (fieldType == "Single")
                        field.SetValue(myClass, float.Parse(row[i], System.Globalization.CultureInfo.InvariantCulture));
                    else if (fieldType == "Int32")
                        field.SetValue(myClass, Int32.Parse(row[i]));
                    else if (fieldType == "Int64")
                        field.SetValue(myClass, Int64.Parse(row[i]));
                    else
                        continue;
                }
                catch (Exception ex)
                {
                    // An unknown column name, a short row or an unparsable value is logged with
                    // the column and type. The field keeps its default and the row is still added.
                    Debug.LogError(ex.ToString());
                    Debug.LogError("value: " + columns[i]);
                    Debug.LogError("type: " + fieldType);
                }
            }

            // A public OnData method runs after every column is set, so it can derive values from
            // them.
            MethodInfo methodInfo = myClass.GetType().GetMethod("OnData");
            if (methodInfo != null)
            {
                BindingFlags flags = BindingFlags.InvokeMethod;        // 리플렉션 메소드실행시 바인딩 플래그 옵션
                myClass.GetType().InvokeMember(methodInfo.Name, flags, null, myClass, null);
            }

            list.Add((T)myClass);
        }
        return list;
    }

    public static string ConvertListToData<T>(List<T> list)
    {
        Type type = typeof(T);
        string data = string.Empty;

        // Output columns follow the order that GetFields returns.
        FieldInfo[] fieldsInfo = type.GetFields();
        for (int i = 0; i < fieldsInfo.Length; i++)
        {
            string split = (i >= fieldsInfo.Length - 1) ? "\n" : "\t";
            data += fieldsInfo[i].Name + split;
        }

        object myClass;
        for (int idx = 0; idx < list.Count; idx++)
        {
            myClass = list[idx];
            if (myClass == null)
                continue;

            string line = string.Empty;
            for (int i = 0; i < fieldsInfo.Length; i++)
            {
                string split = string.Empty;
                // Rows end with "\n" except the last, so the text has no trailing newline.
                // Example: two rows of fields id and name give "id\tname\n1\tA\n2\tB".
                if (idx >= list.Count - 1)
                {
                    split = (i >= fieldsInfo.Length - 1) ? string.Empty : "\t";
                }
                else
                {
                    split = (i >= fieldsInfo.Length - 1) ? "\n" : "\t";
                }
                // Values are written with their default ToString, so floats use the current
                // culture, unlike parsing.
                line += fieldsInfo[i].GetValue(myClass) + split;
            }
            data += line;
        }
        return data;
    }

    public static void RemoveRow<T>(T rowData)
    {
        string type = typeof(T).ToString();

        // Removes the first element equal to rowData; nothing happens if the type has no table.
        if (m_listTable.ContainsKey(type))
        {
            (m_listTable[type] as List<T>).Remove(rowData);
        }
    }

    public static void AddRow<T>(T rowData)
    {
        string type = typeof(T).ToString();

        // The first added row creates and registers the table.
        if (!m_listTable.ContainsKey(type))
        {
            List<T> list = new List<T>();
            list.Add(rowData);
            SetTableList<T>(list);
        }
        else
        {
            (m_listTable[type] as List<T>).Add(rowData);
        }
    }

    public static List<T> GetList<T>()
    {
        string keyName = typeof(T).ToString();
        // Returns the stored list itself, so changes to it change the table; an unknown type gets
        // a new empty list that is not stored.
        if (m_listTable.ContainsKey(keyName))
            return m_listTable[keyName] as List<T>;
        return new List<T>();
    }

    public static List<T> GetList<T>(string fieldName, string value)
    {
        List<T> list = GetList<T>();
        List<T> retList = new List<T>();

        foreach (T item in list)
        {
            FieldInfo fieldInfo = item.GetType().GetField(fieldName);
            if (fieldInfo == null)
                continue;

            // Compares string forms, so an int field holding 5 matches "5"; items whose type lacks
            // the field are skipped.
            if (fieldInfo.GetValue(item).ToString() == value)
            {
                retList.Add(item);
            }
        }

        return retList;
    }

    public static List<T> GetListByFileds<T>(string[] fields, string[] values)
    {
        List<T> list = GetList<T>();
        List<T> retList = new List<T>();

        foreach (T item in list)
        {
            if (CheckValuesInFields(item, fields, values))
            {
                retList.Add(item);
            }
        }

        return retList;
    }

    public static List<T> GetListByValues<T>(string field, string[] values)
    {
        List<T> list = GetList<T>();
        List<T> retList = new List<T>();

        foreach (T item in list)
        {
            if (CheckValuesInField(item, field, values))
            {
                retList.Add(item);
            }
        }

        return retList;
    }

    public static T GetValue<T>(string fieldName, string value)
    {
        List<T> list = GetList<T>();

        foreach (T item in list)
        {
            FieldInfo fieldInfo = item.GetType().GetField(fieldName);
            if (fieldInfo == null)
                continue;

            if (fieldInfo.GetValue(item).ToString() == value)
            {
                return item;
            }
        }

        return default(T);
    }

    public static T GetValueByUID<T>(int uid)
    {
        List<T> list = GetList<T>();
        // uid is a position in the list, not a field value: uid 3 needs at least 4 rows, otherwise
        // default(T) is returned.
        if (list.Count > uid)
        {
            return GetList<T>()[uid];
        }

        return default(T);
    }

    public static T GetValueByFields<T>(string[] fields, string[] values)
    {
        List<T> list = GetList<T>();

        foreach (T item in list)
        {
            if (CheckValuesInFields(item, fields, values))
            {
                return item;
            }
        }

        return default(T);
    }

    public static T GetValueByValues<T>(string field, string[] values)
    {
        List<T> list = GetList<T>();

        foreach (T item in list)
        {
            if (CheckValuesInField(item, field, values))
            {
                return item;
            }
        }

        return default(T);
    }

    private static bool CheckValuesInFields(object item, string[] fields, string[] values)
    {
        // Every field must equal the value at the same index (AND); values needs at least as many
        // entries as fields.
        for (int i = 0; i < fields.Length; i++)
        {
            FieldInfo fieldInfo = item.GetType().GetField(fields[i]);
            if (fieldInfo.GetValue(item).ToString() != values[i])
            {
                return false;
            }
        }
        return true;
    }

    private static bool CheckValuesInField(object item, string field, string[] values)
    {
        FieldInfo fieldInfo = item.GetType().GetField(field);
        string value = fieldInfo.GetValue(item).ToString();

        // Matches when the field equals any one of the values (OR).
        foreach (string target in values)
        {
            if (value == target)
            {
                return true;
            }
        }
        return false;
    }
}
