using UnityEngine;

/// <summary>
/// URLLoaderMgr が作るローダー実行コンポーネント。
/// URLLoaderArk の通信は非同期で進むので、毎フレームの仕事はない。
/// </summary>
public class URLLoaderExe : MonoBehaviour
{
}
