/*
 * Holds two versions: insertPatchInfo sets the server's version, applyPatch copies it to the local
 * one, and clearCache deletes the resource directory and resets the local version.
 */
using System.IO;

/// <summary>
/// リソースの更新 (パッチ) の管理。サーバーが知らせた版と手元の版を比べ、キャッシュを消す。
/// </summary>
public class Patcher
{
	private int _patchVersion;
	private int _localVersion;

	public Patcher()
	{
	}

	//! サーバーが知らせたパッチの版
	public void insertPatchInfo(object version)
	{
		_patchVersion = AScomp.toInt(version);
	}

	//! 手元より新しいパッチがある
	public bool isUpdate()
	{
		return _patchVersion > _localVersion;
	}

	//! パッチを当て終えた: 手元の版をサーバーの版にする
	public void applyPatch()
	{
		_localVersion = _patchVersion;
	}

	//! 読み込んだリソースのキャッシュを消す
	public void clearCache()
	{
		if (Directory.Exists(ResourceManager.m_resourceRoot)) {
			Directory.Delete(ResourceManager.m_resourceRoot, true);
		}
		// With the local version at 0, any server version above 0 makes isUpdate return true
		// again.
		_localVersion = 0;
	}
}
