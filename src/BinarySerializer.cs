/*
 * Saves any serializable object graph to a .bytes file with BinaryFormatter and loads it back,
 * either as plain formatter output or wrapped in a DES stream that uses one fixed key and IV.
 * Writers target the project's Resources/BinaryData folder, the persistent data folder or any
 * path. Readers take a TextAsset, a Resources name, a persistent-data name or a path, and return
 * null when nothing is found. Every read goes through DataBinder, and a file must be read with the
 * same inSecure flag it was written with.
 */
using System.Text;
using System.IO;

using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class BinarySerializer
{
	/// <summary>
	/// These bytes serve as both the key and the IV for every encrypted read and write. DES needs
	/// exactly 8 bytes for each, and changing them makes existing encrypted files unreadable.
	/// </summary>
	static byte[] _key = ASCIIEncoding.ASCII.GetBytes("CHANGEME");
	static byte[] _iv = ASCIIEncoding.ASCII.GetBytes("CHANGEME");

	public static void SerializeToResources (object data, string filename, bool inSecure = false)
	{
		// In the editor, dataPath is the Assets folder, so this writes a project asset that
		// DeserializeResources later loads by the same name; the folder must already exist.
		string path = UnityEngine.Application.dataPath + "/Resources/BinaryData/" + filename + ".bytes";
		// FileMode.Create overwrites any existing file, and Serialize closes the stream.
		Stream stream = new FileStream( path, FileMode.Create );

		Serialize(ref stream, data, inSecure);
	}

	public static void SerializeToUserData (object data, string filename, bool inSecure = false)
	{
		// Uses the same name scheme as DeserializeUserData, so a file saved here is found there.
		string path = UnityEngine.Application.persistentDataPath + "/" + filename + ".bytes";
		Stream stream = new FileStream( path, FileMode.Create );

		Serialize(ref stream, data, inSecure);
	}

	public static void SerializeToPath (object data, string path, bool inSecure = false)
	{
		Stream stream = new FileStream( path, FileMode.Create );

		Serialize(ref stream, data, inSecure);
	}

	public static object DeserializeAsset (TextAsset asset, bool inSecure = false)
	{
		// A null asset yields null instead of throwing, matching the not-found result of the other
		// readers.
		if ( asset == null ) return null;
		Stream stream = new MemoryStream(asset.bytes);
		return Deserialize(ref stream, inSecure);
	}

	public static object DeserializeResources (string filename, bool inSecure = false)
	{
		// Resources paths are relative to a Resources folder and omit the .bytes extension, so
		// this finds files written by SerializeToResources.
		if ( Resources.Load<TextAsset>("BinaryData/" + filename) == null ) return null;
		return DeserializeAsset( Resources.Load<TextAsset>( "BinaryData/" + filename ), inSecure );
	}

	public static object DeserializeUserData (string filename, bool inSecure = false)
	{
		string path = UnityEngine.Application.persistentDataPath + "/"+ filename + ".bytes";
		// A missing file returns null rather than throwing, but a file that exists and cannot be
		// read or decoded still throws.
		if (!File.Exists (path))
		{
			return null;
		}		
		Stream stream = new FileStream( path, FileMode.Open );

		return Deserialize(ref stream, inSecure);
	}

	public static object DeserializePath(string path, bool inSecure = false)
	{
		if (!File.Exists (path))
		{
			return null;
		}		
		Stream stream = new FileStream( path, FileMode.Open );
		
		return Deserialize(ref stream, inSecure);
	}

	static void Serialize(ref Stream stream, object data, bool inSecure = false)
	{		
		BinaryFormatter formatter = new BinaryFormatter();

		if (inSecure)
		{
			// In plain mode the formatter writes straight to the file.
			formatter.Serialize(stream, data);
			stream.Close();

			stream.Dispose();
		}
		else
		{
			DESCryptoServiceProvider dES = new DESCryptoServiceProvider();
			dES.Key = _key;
			dES.IV = _iv;

			CryptoStream encryptStream = new CryptoStream(stream, dES.CreateEncryptor(), CryptoStreamMode.Write);
			
			formatter.Serialize(encryptStream, data);		
			// Closing the CryptoStream writes the final padded DES block and also closes the inner
			// stream, so it must come before stream.Close; closing the file first would leave
			// nowhere to write that block.
			encryptStream.Close();

			stream.Close();			

			encryptStream.Dispose();
			stream.Dispose();
		}
	}

	static object Deserialize(ref Stream stream, bool inSecure = false)
	{
		object data = null;

		BinaryFormatter formatter = new BinaryFormatter();
		// The binder applies to plain and encrypted reads alike, so DataBinder checks every type
		// in the file.
		formatter.Binder = new DataBinder();
		if (inSecure)
		{
			data = formatter.Deserialize(stream);

			stream.Close();	
			stream.Dispose();

		}
		else
		{
			DESCryptoServiceProvider dES = new DESCryptoServiceProvider();

			dES.Key = _key;
			dES.IV = _iv;

			// Decrypts with the same key and IV, so a file written in plain mode will not decode
			// to the saved object here.
			CryptoStream encryptStream = new CryptoStream(stream, dES.CreateDecryptor(), CryptoStreamMode.Read);

			data = formatter.Deserialize(encryptStream);

			encryptStream.Close();
			stream.Close();

			encryptStream.Dispose();
			stream.Dispose();
		}

		return data;
	}

	/// <summary>
	/// Admits only the types that the save and data files hold (the player's prefs, the
	/// localization and the level scripts); a file naming any other type is refused before
	/// anything of it is built.
	/// </summary>
	class DataBinder : SerializationBinder
	{
		/// <summary>
		/// Every type that occurs in a saved graph must be listed, including generic List and
		/// Dictionary forms, nested classes, enums and the dictionary's string comparer, which is
		/// serialized along with the Dictionary. A type added to a saved class but missing here
		/// makes reading throw.
		/// </summary>
		static readonly System.Type[] allowed = {
			typeof(BinaryPlayerPrefs), typeof(Dictionary<string, object>), typeof(KeyValuePair<string, object>), System.Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[[System.String]]"),
			typeof(LevelData), typeof(LevelData.Checkpoint), typeof(List<LevelData.Checkpoint>), typeof(List<string>), typeof(IAPid),
			typeof(BinaryLocalization), typeof(BinaryLocalization.LocalizationEntry), typeof(List<BinaryLocalization.LocalizationEntry>), typeof(SystemLanguage), typeof(List<SystemLanguage>),
			typeof(BinaryGameScript), typeof(ScriptEditor.Script), typeof(ScriptEditor.DialogueEntry), typeof(List<ScriptEditor.Script>), typeof(List<ScriptEditor.DialogueEntry>), typeof(ScriptEditor.StepType), typeof(Dialogue.Actors)
		};

		public override System.Type BindToType(string assemblyName, string typeName)
		{
			// Resolves the exact type named in the stream, and IndexOf matches by identity, so
			// unknown names (null) and types merely derived from an allowed one are both refused.
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			if (type == null || System.Array.IndexOf(allowed, type) < 0)
			{
				throw new SerializationException("Type not allowed in a data file: " + typeName);
			}
			return type;
		}
	}
}
