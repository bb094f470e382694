/*
 * Writes and reads whole text files, optionally passing the content through symmetric encryption.
 * Encrypt UTF-8 encodes the text, encrypts it with Rijndael in ECB mode with PKCS7 padding under a
 * key built from a fixed string, and Base64 encodes the result. Decrypt undoes those steps in
 * reverse order. A file written with isEncryption true must be read with it true as well.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System;

//文本文件加密操作，文件一读一写
public class EncryptUtil  {

		//加密写文件
		public void CreateTextFile(string fileName, string strFileData,bool isEncryption){
		if(isEncryption){
			strFileData=Encrypt(strFileData);
		}
			// File.CreateText replaces any existing file with the same name.
			StreamWriter sw = File.CreateText(fileName);
			sw.Write(strFileData);
			sw.Close();
		}

		//解密读文件
		public string LoadTextFile(string fileName,bool isEncryption){
			StreamReader sr = File.OpenText(fileName); 
			string strLine = sr.ReadToEnd();
			sr.Close();
		// Reading an unencrypted file with the flag set fails: Convert.FromBase64String throws on
		// text that is not Base64.
		if(isEncryption){
			strLine=Decrypt(strLine);
		}
			return strLine;
		}

	// 这个是加密方法
	public static string Encrypt( string toEncrypt )
	{
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Key = keyArray;
		// ECB encrypts each block on its own, so no IV is set, and equal plaintext always gives
		// equal output under the same key.
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rijndael.CreateEncryptor();
		byte[] inputData = UTF8Encoding.UTF8.GetBytes( toEncrypt ); 
		byte[] resultData = cTransform.TransformFinalBlock( inputData, 0, inputData.Length );
		// Base64 turns the cipher bytes into text that StreamWriter can store and LoadTextFile can
		// read back.
		String encryptStr = Convert.ToBase64String(resultData, 0, resultData.Length);
		return encryptStr;
	}

	// 这个是解密方法
	public static string Decrypt( string toDecrypt )
	{
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Key = keyArray;
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rijndael.CreateDecryptor();
		byte[] inputData = Convert.FromBase64String(toDecrypt);
		// TransformFinalBlock also strips the PKCS7 padding; a wrong key or damaged data usually
		// throws CryptographicException here.
		byte[] resultData = cTransform.TransformFinalBlock( inputData, 0, inputData.Length );
		String decryptStr = UTF8Encoding.UTF8.GetString(resultData);
		return decryptStr;
	}
}
