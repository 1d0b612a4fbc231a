/*
 * Reads, writes and parses XML with XmlSerializer and builds per-platform file paths. Errors
 * caught inside these methods are not rethrown: the exception text goes into the shared static
 * m_ErrorMassage and the method returns an empty string, null or nothing, so callers read
 * GetErrorMassage afterwards. Only DeserializeObjectFromString clears the message at the start;
 * the other methods write it only on failure, so it can still hold text from an earlier call.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class UtilXML {
	private static string m_ErrorMassage = string.Empty;

	//Xml File 읽어 들이기
	public static string LoadXmlFile(string filePath) {
		// A missing file and an empty file both return an empty string; only the message set here
		// tells them apart.
		if (!File.Exists(filePath)) {
			m_ErrorMassage = string.Format("File : ({0}) does not exists ", filePath);
			return string.Empty;
		}
		
		// The reader is opened before the try, so an error while opening, such as denied access,
		// reaches the caller instead of being caught.
		StreamReader reader = new StreamReader(filePath, System.Text.Encoding.UTF8);
		try {
			return reader.ReadToEnd();
		}
		catch(Exception e) {
			Debug.LogWarning(e.ToString());
			m_ErrorMassage = e.ToString();
		}
		finally {
			// Runs after the return value has been read, on success and on failure alike.
			reader.Close();
		}
		
		return string.Empty;
	}
	
	//Object를 Xml File로 저장하기
	public static void SerializeObject(string path, object obj, Type type) {
		// Serializes into memory first and writes the file with one WriteAllBytes call, so a
		// serializer error leaves any existing file at path untouched.
		MemoryStream memStream = new MemoryStream();
		TextWriter txtWriter = new StreamWriter(memStream, System.Text.Encoding.UTF8);
		try {
			XmlSerializerNamespaces n = new XmlSerializerNamespaces();
			// An empty prefix mapped to an empty namespace keeps XmlSerializer from adding the
			// default xsi and xsd declarations to the root element.
			n.Add(string.Empty, string.Empty);
			XmlSerializer srl = new XmlSerializer(type);
			srl.Serialize(txtWriter, obj, n);
			// Flush has to come before ToArray, or bytes still buffered in the StreamWriter would
			// be missing from the file.
			txtWriter.Flush();
			File.WriteAllBytes(path, memStream.ToArray());
		}
		catch(Exception e) {
			Debug.LogWarning(e.ToString());
			m_ErrorMassage = e.ToString();
		}
		finally {
			txtWriter.Close();
		}
	}

	//Xml에 Parsing한 Deserialize한 값 읽어오기
	public static object DeserializeObjectFromString(string source, string text, Type _type) {
		object result = null;
		StringReader strReader = null;
		XmlTextReader xmlReader = null;
		m_ErrorMassage = string.Empty;
		
		try {
			strReader = new StringReader(text);
			xmlReader = new XmlTextReader(strReader);
			// A null resolver keeps the reader from fetching external entities or DTDs named in
			// the text.
			xmlReader.XmlResolver = null;
			XmlSerializer srl = new XmlSerializer(_type);

			result = srl.Deserialize(xmlReader);
		}
		catch(Exception e) {
			m_ErrorMassage += e.ToString();
			Debug.Log(m_ErrorMassage);
		}
		finally {
			if(xmlReader != null) xmlReader.Close();
			xmlReader = null;
			if(strReader != null) strReader.Close();
			strReader = null;
		}
		
		// Any message recorded during this call makes this return null.
		if(string.IsNullOrEmpty(m_ErrorMassage)) {
			return result;
		}
		else {
			// Appends the source label so the stored message shows which input failed.
			m_ErrorMassage += "::" + source;
			return null;
		}
	}

	//Documents Directory에 대해서 File Path 알아오기
	public static string GetDocumentsFilePath(string fileName) {
		// In the editor the trailing "Assets" is cut from dataPath, e.g. "/Project/Assets" becomes
		// "/Project/", and fileName is joined to that; players other than iOS and Android use
		// dataPath itself, unlike UtilCommon.GetFilePath's Documents folder.
		if(Application.isEditor) {
			string tt = "Assets";
			string baseDir = UnityEngine.Application.dataPath.Substring(0, Application.dataPath.Length - tt.Length);
			return Path.Combine(baseDir, fileName);
		}
		else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return System.IO.Path.Combine(Application.persistentDataPath, fileName);
		}
		return Path.Combine(Application.dataPath, fileName);
	}

	public static string GetErrorMassage() {
		return m_ErrorMassage;
	}
}
