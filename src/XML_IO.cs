/*
 * Static helpers for reading and writing XML text: from files, from Unity Resources, and through
 * XmlSerializer in both directions. Failures are not thrown; callers get an empty string or null,
 * and the reason is kept in one shared static text read through GetErrorMassage.
 * GetDocumentsFilePath picks a writable folder for each platform for the file-based calls.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;


public class XML_IO : MonoBehaviour {

	/// <summary>
	/// Shared by every call and never cleared on success, so it may hold an older error. Most
	/// failures replace it; deserialization appends to it.
	/// </summary>
	static string m_ErrorMassage = string.Empty;
	
	
	/// <summary>
	/// Returns an empty string for both a missing file and a read error, and a really empty file
	/// gives the same result, so only the error text tells them apart.
	/// </summary>
	public static string LoadXmlFile(string filePath)
	{
		if(!File.Exists(filePath))
		{
			m_ErrorMassage = string.Format("File : ({0}) does not exists ", filePath);
			return string.Empty;
		}
		
		using(StreamReader streamReader = new StreamReader(filePath, Encoding.UTF8))
		{
			try
			{
				return streamReader.ReadToEnd();
			}
			catch(Exception ex)
			{
				Debug.LogWarning(ex.ToString());
				m_ErrorMassage = ex.ToString();
			}
			finally
			{
				streamReader.Close();
			}
		}
		return string.Empty;
	}
	
	public static string LoadXmlFromResource(string resourcePath,string txtName)
	{
		// The two parts are joined with no separator, so resourcePath needs its own trailing
		// slash, e.g. "Data/" + "items".
		TextAsset txtAsset = Resources.Load(resourcePath + txtName, typeof(TextAsset)) as TextAsset;
		if(txtAsset == null)
		{
			m_ErrorMassage = string.Format("Resource({0}) does not exists" , txtName);
			return string.Empty;
		}
		
		return txtAsset.text;
	}
	
	/// <summary>
	/// Overwrites the file at path once the whole text is written. A failed write leaves the file
	/// as it was; the reason is kept for GetErrorMassage.
	/// </summary>
	public static void SerializeObject(string path, object obj, Type type)
	{
		MemoryStream memoryStream = new MemoryStream();
		using(TextWriter textWriter = new StreamWriter(memoryStream, Encoding.UTF8))
		{
			try
			{	
				XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
				// Mapping the empty prefix to the empty namespace stops XmlSerializer from writing
				// the xsi and xsd namespace declarations on the root element.
				ns.Add(string.Empty, string.Empty);
				
				XmlSerializer serializer = new XmlSerializer(type);
				serializer.Serialize(textWriter, obj, ns);
				textWriter.Flush();
				File.WriteAllBytes(path, memoryStream.ToArray());
			}
			catch(Exception e)
			{
				Debug.LogWarning(e.ToString());
				m_ErrorMassage = e.ToString();
			}
			finally
			{	
				textWriter.Close();
			}
		}
	}
	
	/// <summary>
	/// Returns null when this call fails to parse the text; the reason is added to the shared
	/// error text.
	/// </summary>
	public static object DeserializeObjectFromString(string source, string text, Type _type)
	{
		object _object = null;
		StringReader stringReader = null;
		XmlTextReader xmlReader = null;
		bool failed = false;
		
		try
		{
			stringReader = new StringReader (text);
  			xmlReader = new XmlTextReader (stringReader);
			// With no resolver, external DTDs and entities referenced by the text are not fetched.
			xmlReader.XmlResolver = null;
			XmlSerializer serializer = new XmlSerializer(_type);
			_object = serializer.Deserialize(xmlReader);
		}
		catch(Exception e)
		{
			Debug.Log(e.ToString());
			m_ErrorMassage += e.ToString();
			failed = true;
		}
		finally
		{
			if(xmlReader != null)
				xmlReader.Close();
			xmlReader = null;
			
			if(stringReader != null)
				stringReader.Close();
			stringReader = null;
		}
		
		// The flag separates a failure from a successful parse, which can also yield null.
		if(!failed)
		return _object;
		
		// On failure the caller's source label is appended after "::" to identify which input
		// broke.
		m_ErrorMassage = m_ErrorMassage + "::" + source;
		return null;
	}
	

	public static string GetDocumentsFilePath(string fileName)
	{
		if (Application.isEditor)
		{
			string path = "Assets";
			// In the editor, "Assets" is cut off the end of dataPath, so files go in the project
			// root. For example, /Proj/Assets becomes /Proj/ and then /Proj/save.xml.
			string res = Application.dataPath.Substring(0, Application.dataPath.Length - path.Length);
			return Path.Combine(res, fileName);
		}
		else if((Application.platform == RuntimePlatform.IPhonePlayer)
				|| (Application.platform == RuntimePlatform.Android))
		{
			// Mobile players use persistentDataPath; other platforms fall through to dataPath.
			return Path.Combine(Application.persistentDataPath, fileName);
		}
		
		return Path.Combine(Application.dataPath, fileName);
	}
	
	public static string GetErrorMassage()
	{
		return m_ErrorMassage;
	}
}
