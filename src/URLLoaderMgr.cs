/*
 * Tracks queued loader objects: Start adds between 1 and 16 URLLoaderExe components to this
 * object, and each Update drops the loaders that report IsEnd and stores the remaining count in
 * LiveLoader.
 */
using UnityEngine;
using System.Collections;

public class URLLoaderMgr : MonoBehaviour {
	//ロードを非同期に行うための仕組
	public  int			LiveLoader			= 0;
	public  int			LoaderExe			= 1;
	private ArrayList	maLoader	= new ArrayList();
	public  ArrayList	aLoader	{ get { return( maLoader ); }	}



	//最初に呼ばれる関数
	private void Start()
	{
		//ローダー実行プロセス作成
		int i = LoaderExe;
		// LoaderExe is clamped to 1..16, so 0 creates one executor and 20 creates sixteen.
		if( i < 1 ){ i = 1; }
		if( i > 16 ){ i = 16; }
		for(; i > 0; i-- )
		{
			this.gameObject.AddComponent<URLLoaderExe>();
		}
	}


	//更新
	private void Update()
	{
		//終了したローダーは削除
		for( int n = maLoader.Count, i = 0; i < n; i++ )
		{
			// After a removal, i and n both step back, so the entry that moved into slot i is
			// checked next.
			if( !(maLoader[i] as URLLoaderArk).IsEnd ){ continue; }
			maLoader.RemoveAt( i );
					  i--;
					  n--;
		}

		LiveLoader = maLoader.Count;
	}

	//駆動対象のロードを追加
	public void Add( URLLoaderArk _Loader )
	{
		maLoader.Add( _Loader );
	}
}
