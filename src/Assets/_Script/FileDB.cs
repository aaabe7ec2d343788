/*
 * Keeps a string-to-string key/value store in memory and saves it as one line of JSON in a file
 * under Application.persistentDataPath. It also writes and reads raw byte files, appends text
 * lines to a file, and computes a file's MD5 as hex. Save loads the file lazily when nothing is in
 * memory, updates the entry and rewrites the whole file. Loads rereads the file whenever isLoad is
 * false, and Save clears that flag, so the first read after any save comes from disk. The static
 * saveObj and isLoad are shared by every key method.
 */
using UnityEngine;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;

using TinyJSON;

public class FileDB {
	
	public const string ConstSavePath = "GameSavePath";

	public const string DataSavePath = "SHJ";
	
	private static SaveObject saveObj;
	/// <summary>
	/// False until Loads has read the file; Save sets it back to false.
	/// </summary>
	private static bool isLoad = false;
	
	public static void Save(string key, string value)
	{
		if (saveObj == null) {
			LoadFile(ConstSavePath);
		}

		// If LoadFile failed (missing file or unreadable JSON), saveObj is still null, so an empty
		// store is made; the bool constructor is used because the parameterless one leaves
		// saveFile null.
		if (saveObj == null) {
			saveObj = new SaveObject(true);
		}

		if (saveObj.saveFile.ContainsKey (key)) {
			saveObj.saveFile[key] = value;
		}
		else {
			saveObj.saveFile.Add (key,value);
		}

		isLoad = false;

		WriteFiles (ConstSavePath, saveObj);
	}

	public static string Loads(string key)
	{
		if (!isLoad) {
			isLoad = true;
			LoadFile(ConstSavePath);
		}

		if (saveObj != null && saveObj.saveFile.ContainsKey (key)) {
			return saveObj.saveFile[key];
		} else {
			Debug.LogWarning("read file is error the key is null.  key = " + key);
		}

		return string.Empty;
	}

	public  static bool HasKey(string key)
	{
		if (saveObj == null) {
			LoadFile(ConstSavePath);
		}

		return saveObj != null && saveObj.saveFile.ContainsKey(key);
	}

	public static void DeleteKey(string key)
	{
		if (HasKey(key)) {
			// Removes the key from memory only; the file keeps it until the next Save rewrites it.
			saveObj.saveFile.Remove(key);
		}
	}

	public static bool WriteByte(string fileName, byte[] b)
	{
		using(FileStream file = new FileStream(Application.persistentDataPath + "/"+ fileName , FileMode.Create, FileAccess.Write) ){

			file.Write(b, 0, b.Length);

		}
		return true;
	}

	public static byte[] LoadByte(string fileName)
	{
		// Stays null when the file cannot be opened or read, because the catch below swallows the
		// exception.
		byte[] b = null;
		try{

			using( FileStream file = new FileStream( Application.persistentDataPath + "/"+ fileName, FileMode.Open, FileAccess.Read)){

				b = new byte[file.Length];  

				file.Read(b,0, b.Length);
 
			}
			
		}catch(Exception){

		}

		return b;
	}
	
	private static bool WriteFiles(string path, object saveContent)
	{
		
		try {
			using (FileStream file = new FileStream(Application.persistentDataPath + "/"+ path , FileMode.Create, FileAccess.Write) ) {
				
				using (StreamWriter sw = new StreamWriter(file as Stream)) {
					
					// The whole store goes on one line, which is what LoadFile expects when it
					// reads a single line back.
					sw.WriteLine(JSON.Dump(saveContent,EncodeOptions.NoTypeHints));
					
				}
			}

		} catch (Exception e) {
			
			Debug.LogError("Write setting file failed, Exception:" + e.Message);			

			return false;

		}

		return true;

	}

	public static bool WriteFilesToTxt(string path, object saveContent, bool toString = false)
	{
		
		try {

			Debug.Log("path = " + Application.persistentDataPath + "/"+ path );

			// Append mode adds a line on each call instead of replacing the file.
			using (FileStream file = new FileStream(Application.persistentDataPath + "/"+ path , FileMode.Append, FileAccess.Write) ) {
				
				using (StreamWriter sw = new StreamWriter(file as Stream)) {
					if(toString){
						sw.WriteLine(saveContent.ToString());
					}
					else{
						sw.WriteLine(JSON.Dump(saveContent,EncodeOptions.NoTypeHints));
					}
					
				}
			}
			
		} catch (Exception e) {
			
			Debug.LogError("Write setting file failed, Exception:" + e.Message);			
			
			return false;
			
		}
		
		return true;
		
	}
	
	static void LoadFile(string path)
	{
		try{
			
			using(FileStream file = new FileStream(Application.persistentDataPath + "/"+ path, FileMode.Open, FileAccess.Read)){
				
				using(StreamReader sr = new StreamReader(file as Stream)){
					
					string content = sr.ReadLine();
					
					var v = JSON.Load(content);
					
					saveObj = v.Make<SaveObject>();
					
				}
				
			}
			
		}catch(Exception e){
			
			Debug.LogWarning("Open setting file failed, Exception:" + e.Message + "\n"+ e.StackTrace);
			
		}
	}

	public static string GetMD5HashFromFile(string fileName)
	{
		try
		{
			bool f = File.Exists(Application.persistentDataPath + "/"+ fileName);
			// A missing file gives an empty string; any other failure is rethrown wrapped in a new
			// Exception.
			if (!f)
				return string.Empty;

			FileStream file = new FileStream(Application.persistentDataPath + "/"+ fileName, System.IO.FileMode.Open);

			MD5 md5 = new MD5CryptoServiceProvider();

			byte[] retVal = md5.ComputeHash(file);

			file.Close();

			string str = string.Empty;

			// Each byte becomes two lowercase hex digits, e.g. 10 becomes "0a", so the 16-byte
			// hash gives a 32-character string.
			for (var i = 0; i < retVal.Length; i++)
			{
				str += retVal[i].ToString("x2");
			}

			return str;
		}
		catch (Exception ex)
		{
			throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
		}

	}
}

public class SaveObject
{
	/// <summary>
	/// The only data written to and read from the JSON file.
	/// </summary>
	public Dictionary<string ,string > saveFile;

	public SaveObject()
	{

	}

	public SaveObject(bool b)
	{
		this.saveFile = new Dictionary<string ,string>();
	}
}
