/*
 * Synchronous UTF-8 file helpers. They append, overwrite, read whole files or read line by line,
 * and there is a Rijndael-encrypted write and read pair. The encrypted pair derive the key and IV
 * the same way from skey, so a file from WriteEncryptFile reads back only through ReadEncryptFile
 * with the same skey. GetWritablePath asks the Android activity for its files directory and falls
 * back to Application.persistentDataPath when that call throws. Only GetWritablePath catches
 * errors; the other helpers let file errors reach the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public static class ArchFileHandler {
    /// <summary>
    /// Password for key derivation. Both the key and the salt depend on it, so changing it makes
    /// every existing encrypted file unreadable.
    /// </summary>
    private static string skey = "FILE_ENCRYPTION_KEY_PLACEHOLDER";

	public static string GetWritablePath()
    {
		// This stays the result whenever the Android lookup below throws. The exception is logged
		// and not rethrown.
		string path = Application.persistentDataPath;
        try
        {
            using ( AndroidJavaClass jc_up = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
            {
                using ( AndroidJavaObject jo_currentActivity = jc_up.GetStatic<AndroidJavaObject>("currentActivity") )
                {
                    AndroidJavaObject jo_filesDir = jo_currentActivity.Call<AndroidJavaObject>("getFilesDir");
                    path = jo_filesDir.Call<String>("getCanonicalPath");
                }
            }            
        }
        catch (Exception e)
        {
            ArchLogger.Exception(e);
        }

		return path;
	}

    /// <summary>
    /// 시스템 로그 파일이 사용
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="data"></param>
	public static void LogFile(string filename, string data)
    {
        // FileMode.Append creates a missing file and writes at its end. No newline is added, so
        // callers must include their own separators.
        using (FileStream IO = new FileStream(filename, FileMode.Append, FileAccess.Write))
        using (StreamWriter sw = new StreamWriter(IO, Encoding.UTF8)) {
            sw.Write(data);
        }
    }

    public static void WriteFile(string filename, string data)
    {        
        // FileMode.Create truncates any existing file, so the old content is replaced entirely.
        using (FileStream IO = new FileStream(filename, FileMode.Create))
        using (StreamWriter sw = new StreamWriter(IO, Encoding.UTF8)) {            
            sw.Write(data);
        }
    }

    public static string ReadFile(string filename)
    {
        string str = null;
        // FileMode.Open throws when the file is absent, so the initial null is not returned in
        // that case.
        using (FileStream IO = new FileStream(filename, FileMode.Open))
        using (StreamReader sr = new StreamReader(IO, Encoding.UTF8)) {
            str = sr.ReadToEnd();
        }

        return str;
    }

    public static void ReadFileLineByLine(string filename, Action<string> callback)
    {        
        using (FileStream IO = new FileStream(filename, FileMode.Open))
        using (StreamReader sr = new StreamReader(IO, Encoding.UTF8)) {            
            string line;
            // ReadLine strips line terminators, so a trailing newline does not produce an extra
            // empty line.
            while((line = sr.ReadLine()) != null) {
                callback(line);
            }        
        }    
    }

    public static void WriteEncryptFile(string filename, string data)
    {
        using (RijndaelManaged rmCrypto = new RijndaelManaged())
        using (FileStream IO = new FileStream(filename, FileMode.Create))
        {						                
            // The salt is the ASCII digits of skey's length, so it stays fixed as long as the
            // key's length does.
            byte[] saltByte = Encoding.ASCII.GetBytes(skey.Length.ToString());
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(skey, saltByte);
            // The first 32 derived bytes form a 256-bit key and the next 16 form the IV.
            // ReadEncryptFile must request them in this same order to get matching values.
            using (ICryptoTransform ct = rmCrypto.CreateEncryptor(pdb.GetBytes(32), pdb.GetBytes(16)))
            using (CryptoStream cs = new CryptoStream(IO, ct, CryptoStreamMode.Write))
            using (StreamWriter sw = new StreamWriter(cs, Encoding.UTF8)) {
                // Disposing the writer chain flushes the CryptoStream's final padded block before
                // the file closes.
                sw.Write(data);            
            }
        }
    }

    public static string ReadEncryptFile(string filename)
    {
        string str = null;
        using (RijndaelManaged rmCrypto = new RijndaelManaged())
        using (FileStream IO = new FileStream(filename, FileMode.Open))
        {                                                
            byte[] saltByte = Encoding.ASCII.GetBytes(skey.Length.ToString());
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(skey, saltByte);
            // Mirrors WriteEncryptFile: same salt, then key, then IV. Any change to one side must
            // be made to both.
            using (ICryptoTransform ct = rmCrypto.CreateDecryptor(pdb.GetBytes(32), pdb.GetBytes(16)))
            using (CryptoStream cs = new CryptoStream(IO, ct, CryptoStreamMode.Read))            
            using (StreamReader sr = new StreamReader(cs, Encoding.UTF8)) {
                str = sr.ReadToEnd();                
            }                                    
        }

        return str;
    }       
}
