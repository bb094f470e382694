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
			StreamWriter sw = File.CreateText(fileName);
			sw.Write(strFileData);
			sw.Close();
		}

		//解密读文件
		public string LoadTextFile(string fileName,bool isEncryption){
			StreamReader sr = File.OpenText(fileName); 
			string strLine = sr.ReadToEnd();
			sr.Close();
		if(isEncryption){
			strLine=Decrypt(strLine);
		}
			return strLine;
		}

	// 这个是加密方法
	public static string Encrypt( string toE )
	{
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] keyData = UTF8Encoding.UTF8.GetBytes( toE ); 
		byte[] resultData = cTransform.TransformFinalBlock( keyData, 0, keyData.Length );
		String encryptStr = Convert.ToBase64String(resultData, 0, resultData.Length);
		return encryptStr;
	}

	// 这个是解密方法
	public static string Decrypt( string toD )
	{
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] keyData = Convert.FromBase64String(toD);
		byte[] resultData = cTransform.TransformFinalBlock( keyData, 0, keyData.Length );
		String decryptStr = UTF8Encoding.UTF8.GetString(resultData);
		return decryptStr;
	}
}
