/*
 * Stores a file under persistentDataPath through BinaryFiler and keeps that file's secret in
 * PersistentFile, under the MD5 hash of _makeKeyword(). save and load use a random 32-bit magic
 * number stored as an int. writeCryptBytes and readCryptBytes use a random 16-character password
 * stored as a string. Both kinds of secret share one key per file, so writing one kind replaces
 * the other's secret, and a read works only with the format last written. The constructor records
 * persistentDataPath under a fixed key the first time.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


public class TemporaryFile
{
	private string _fileName;

	private BinaryFiler _filer;

	public TemporaryFile(string fileName, bool bICloudBackupFlag = false)
	{
		this._fileName = Application.persistentDataPath + "/" + fileName;
		string key = "WSrSCWgpZMnzDQiQ";
		if (!PersistentFile.hasKey(key))
		{
			PersistentFile.setString(key, Application.persistentDataPath);
			PersistentFile.save();
		}
		this._filer = new BinaryFiler();
	}

	public void clear()
	{
		this._filer.clear(this._fileName);
	}

	public void save(Hashtable param)
	{
		byte[] randomBytes = new byte[4];
		new RNGCryptoServiceProvider().GetBytes(randomBytes);
		// The value may be negative; the cast to uint keeps its bits, and load applies the same
		// cast, so the two numbers match.
		int magicNumber = BitConverter.ToInt32(randomBytes, 0);
		this._filer.save(this._fileName, param, (uint)magicNumber, true, true);
		string key = ZnUtils.convMD5Hash(this._makeKeyword());
		PersistentFile.setInt(key, magicNumber);
		PersistentFile.save();
	}

	public Hashtable load()
	{
		string key = ZnUtils.convMD5Hash(this._makeKeyword());
		int magicNumber = PersistentFile.getInt(key);
		Hashtable hashtable = null;
		// Only BinaryFilerException is caught, and a dialog appears only when m_abort is set. In
		// every caught case, and whenever the filer returns null, the caller gets an empty
		// Hashtable.
		try
		{
			hashtable = this._filer.loadHashtable(this._fileName, (uint)magicNumber);
		}
		catch (BinaryFiler.BinaryFilerException ex)
		{
			if (ex.m_abort)
			{
				ProcessMain.getInstance().dispSystemFileBrokenErrorDialog(ex.Message);
			}
		}
		return (hashtable != null) ? hashtable : new Hashtable();
	}

	public void writeCryptText(string text)
	{
		this.writeCryptBytes(Encoding.UTF8.GetBytes(text));
	}

	public void writeCryptBytes(byte[] bytes)
	{
		string text = ZnUtils.generatePassword(16);
		this._filer.cryptWrite(this._fileName, bytes, text, true, true);
		string key = ZnUtils.convMD5Hash(this._makeKeyword());
		PersistentFile.setString(key, text);
		PersistentFile.save();
	}

	public string readCryptText()
	{
		return Encoding.UTF8.GetString(this.readCryptBytes());
	}

	public byte[] readCryptBytes()
	{
		string key = ZnUtils.convMD5Hash(this._makeKeyword());
		string text = PersistentFile.getString(key);
		return this._filer.decryptRead(this._fileName, text);
	}

	public void writeBytes(byte[] bytes)
	{
		this._filer.writeBytes(this._fileName, bytes);
	}

	public byte[] readBytes()
	{
		return this._filer.readBytes(this._fileName);
	}

	public static bool isExists(string filename)
	{
		return BinaryFiler.isExists(Application.persistentDataPath + "/" + filename);
	}

	private string _makeKeyword()
	{
		string[] array = this._fileName.Split(new char[]
		{
			"/"[0]
		});
		// Joins the first '/'-separated segment of the full path with the file name; for example,
		// "a/b/save.dat" gives "asave.dat".
		return array[0] + array[array.Length - 1];
	}
}
