/*
 * Loads bitmap resources by file path for multi emotes, running at most one EmoteLoader per path
 * and queuing the callbacks of every request that arrives while that path is still loading.
 * loadBitmap handles three cases: the path is already loaded, the path is still loading, or the
 * path is new. When a loader finishes, _cbLoadEnd moves the path into the loaded list and gives
 * each queued callback its own newly created, centered bitmap. release drops the pending loaders
 * and unloads every loaded path from ResourceManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;

/** マルチ・エモートのビットマップ管理 */
public class	MultiEmoteBitmapManager {

	public			delegate		void	CallBackLoadBmp( string filePath , BitmapArk bmp );

	/// <summary>
	/// Paths whose load has finished; only these make createLoadedBitmap return a bitmap, and
	/// release unloads all of them.
	/// </summary>
	private			List<string>											_aLoadedPath;				//!< ロード済みのパス
	/// <summary>
	/// Holds a key for every path whose load has started; having the key is what marks a load as
	/// pending, and entries are not removed when the load ends.
	/// </summary>
	private			Dictionary<string,List<CallBackLoadBmp>>				_callbackMap;				//!< ロード待ちのコールバック
	/// <summary>
	/// Loaders still running; isLoading reports true while any remains.
	/// </summary>
	private			List<EmoteLoader>										_aLoader;					//!< ローダー

	/** コンストラクタ */
	public							MultiEmoteBitmapManager() {
		_aLoadedPath			= new List<string>();
		_callbackMap			= new Dictionary<string, List<CallBackLoadBmp>>();
		_aLoader				= new List<EmoteLoader>();
	}

	/** ロード中かチェック */
	public			bool			isLoading() {
		return	(_aLoader.Count > 0);
	}

	/** 解放 */
	public			void			release() {
		// Releasing each loader clears its end callback, so a completion that arrives later cannot
		// add a path after these lists are cleared.
		_aLoader.ForEach( loader => {
			loader.release();
		});
		_aLoader.Clear();
		_aLoadedPath.ForEach( path => {
			ResourceManager.getInstance().unload( path );
		});
		_aLoadedPath.Clear();
		_callbackMap.Clear();
	}

	/** ロード済みビットマップの作成 */
	public			BitmapArk		createLoadedBitmap( string filePath ) {
		// Returns null for a path that has not finished loading, which loadBitmap uses to tell the
		// loaded case apart from the others.
		if ( _aLoadedPath.Contains( filePath ) ) {
			BitmapArk ark		= ResourceManager.getInstance().createBitmap( filePath );
			// Offsets by half the size so the bitmap's center sits on its parent's origin; for
			// example, a 64x32 bitmap gets x = -32 and y = -16.
			ark.x				= ark.width * -0.5f;
			ark.y				= ark.height * -0.5f;
			return	ark;
		}
		return	null;
	}

	/** ロード＆描画準備 */
	public			void			loadBitmap( string filePath , CallBackLoadBmp cbLoad = null ) {
		// When the bitmap is already loaded, the callback runs at once, before this method
		// returns.
		BitmapArk ark			= createLoadedBitmap( filePath );
		if ( ark != null ) {
			if ( cbLoad != null ) {
				cbLoad( filePath , ark );
			}
		} else if ( _callbackMap.ContainsKey( filePath ) ) {
			if ( cbLoad != null ) {
				// When a load for this path is already pending, the callback is only queued and no
				// second loader is started.
				_callbackMap[ filePath ].Add( cbLoad );
			}
		} else {
			// The EmoteLoader constructor starts the load right away.
			_aLoader.Add( new EmoteLoader( filePath , _cbLoadEnd ) );
			List<CallBackLoadBmp> aCB	= new List<CallBackLoadBmp>();
			if ( cbLoad != null ) {
				aCB.Add( cbLoad );
			}
			// The list is stored even when it is empty, so later requests for this path count as
			// pending.
			_callbackMap.Add( filePath , aCB );
		}
	}

	/** ロード終了コールバック */
	private			void			_cbLoadEnd( EmoteLoader loader ) {
		string filePath			= loader.m_filePath;
		// The loader is removed and the path is marked loaded before any callback runs, so
		// isLoading is already up to date and createLoadedBitmap returns a bitmap inside the
		// callbacks.
		_aLoader.Remove( loader );
		loader.release();
		_aLoadedPath.Add( filePath );
		if ( _callbackMap.ContainsKey( filePath ) ) {
			_callbackMap[ filePath ].ForEach( func => {
				func( filePath , createLoadedBitmap( filePath ) );
			});
		}
	}

	/** ローダー */
	private class EmoteLoader {

		public			delegate		void	CallBackLoadEnd( EmoteLoader loader );
		/// <summary>
		/// Number of delayed-callback ticks to wait after a failed load before trying again.
		/// </summary>
		private const	int				_RETRY_FRAME	= 600;

		public			string			m_filePath		{ get; private set; }

		private			CallBackLoadEnd		_cbLoadEnd;
		private			int					_retryFrame;
		private			bool				_bRelease;

		/** コンストラクタ */
		public							EmoteLoader( string filePath , CallBackLoadEnd cbLoadEnd ) {
			m_filePath			= filePath;
			_cbLoadEnd			= cbLoadEnd;
			_bRelease			= false;
			_loadStart();
		}

		/** 解放 */
		public			void			release() {
			// Calling this again has no effect; clearing the callback keeps a load that completes
			// later from reaching the manager.
			if ( !_bRelease ) {
				_bRelease			= true;
				_cbLoadEnd			= null;
			}
		}

		/** ロードスタート */
		private			void			_loadStart() {
			// A released loader neither starts a load nor retries one.
			if ( _bRelease ) {
				return;
			}
			ResourceManager.getInstance().load( m_filePath , delegate( ResourceManager.IResourceLoader swfloader ) {
				_cbLoaded( swfloader );
			} , delegate( ResourceManager.IResourceLoader swfloader ) {
				_cbError( swfloader );
			} ,true);
		}

		/** ロード完了 */
		protected		void			_cbLoaded(	ResourceManager.IResourceLoader			swfloader ) {
			if ( _cbLoadEnd != null ){
				_cbLoadEnd(this);
			}
		}

		/** エラー */
		protected		void			_cbError( 	ResourceManager.IResourceLoader			swfloader ) {
			// Each tick counts down by one; at zero the load restarts, and before that the lambda
			// returns the release flag.
			_retryFrame		= _RETRY_FRAME;
			ASutil.GetMainDriver().AddDelayExec( () => {
				_retryFrame--;
				if ( _retryFrame == 0 ) {
					_loadStart();
					return	true;
				}
				return	_bRelease;
			});
		}
	}
}
