/*
 * Checks whether any AudioSource in a list sits on a GameObject with a given name, and builds a
 * file path per platform: Documents beside the data folder in the editor and Windows player,
 * persistentDataPath on iOS and Android.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UtilCommon {
	//Audio File 생성인지 검사
	public static bool IsContainList_Audio(List<AudioSource> list, string item) {
		foreach(AudioSource src in list) {
			// Exact, case-sensitive name match; an empty list returns false.
			if(src.gameObject.name.Equals(item))
				return true;
		}
		return false;
	}

	//저장된 파일 경로 구하기
	public static string GetFilePath(string fileName) {
		string filePath = string.Empty;

		if(Application.isEditor) {
			filePath = Application.dataPath + "/../Documents/" + fileName;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			filePath = Application.persistentDataPath +"/"+ fileName;
		}
		else if (Application.platform == RuntimePlatform.Android) {
			filePath = Application.persistentDataPath +"/"+ fileName;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			filePath = Application.dataPath + "/../Documents/" + fileName;
		}
		else {
			// Other platforms only log and return an empty string.
			Debug.Log("*********Error**************");
		}

		return filePath;
	}
}
