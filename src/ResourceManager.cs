/*
 * Keeps one Loader per relative path in _loaders, and a queue of the ones not yet read. load
 * registers callbacks, control reads the queued files from disk on the next frame and fires them,
 * and createXml parses the bytes a loader holds. Unloading only drops entries from _loaders, so a
 * later load of the same path queues a fresh read. bProcessUnload decides whether unload and
 * processUnload may drop an entry. createResource never looks at the loaders: it builds empty
 * clips from the label and children text files under m_clipLabelRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;

/// <summary>
/// リソース (swf、xml、画像) の読み込みと生成。読み込みは control() のフレームで終わり、
/// 終わった順にコールバックを呼ぶ。ファイルは m_resourceRoot の下から読む。
/// 無いファイルは中身の無いものとして読み終わる: swf の絵は空の代わり (名前だけのクリップ)、
/// xml は子の無い要素になる。
/// </summary>
public class ResourceManager
{
	//! 読み込み一つ
	public interface IResourceLoader
	{
		string m_filePath { get; }
		byte[] m_bytes { get; }
		XMLNode m_xml { get; }
		bool IsEnd { get; }
		void release();
	}

	private class Loader : IResourceLoader
	{
		public string m_filePath { get; set; }
		public byte[] m_bytes { get; set; }
		/// <summary>
		/// This looks up the path in the manager on every read, so once the path is unloaded it
		/// gives an empty element even though this loader still holds its bytes.
		/// </summary>
		public XMLNode m_xml { get { return ResourceManager.getInstance().createXml(m_filePath); } }
		public bool IsEnd { get; set; }
		public bool bProcessUnload;
		public List<Action<IResourceLoader>> aCbLoaded = new List<Action<IResourceLoader>>();
		public List<Action<IResourceLoader>> aCbError = new List<Action<IResourceLoader>>();
		/// <summary>
		/// This goes through unload, so it does nothing for a pinned (bProcessUnload false) or
		/// still queued load.
		/// </summary>
		public void release() { ResourceManager.getInstance().unload(m_filePath); }
	}

	private static ResourceManager _instance;

	public static ResourceManager getInstance()
	{
		if (_instance == null) {
			_instance = new ResourceManager();
		}
		return _instance;
	}

	/// <summary>
	/// _loaders holds every known path, read or not; _queue holds only the unread loaders, in
	/// request order.
	/// </summary>
	private Dictionary<string, Loader> _loaders = new Dictionary<string, Loader>();
	private List<Loader> _queue = new List<Loader>();
	private HashSet<string> _skipProcessUnload = new HashSet<string>();
	private string _resourceBundleUrl = string.Empty;

	//! リソースの置き場所
	public static string m_resourceRoot = Path.Combine(Application.persistentDataPath, "resources");

	//! チュートリアル用のリソースを読むか
	public bool m_bTutorialResourceLoad { get; set; }
	public Patcher m_patcher { get; private set; }

	private ResourceManager()
	{
		m_patcher = new Patcher();
	}

	public void initialize()
	{
	}

	public void setResourceBundleUrl(string url)
	{
		_resourceBundleUrl = url ?? string.Empty;
	}

	//==============================================================================
	// 読み込み
	//------------------------------------------------------------------------------
	public void load(string path, Action<IResourceLoader> cbLoaded = null, Action<IResourceLoader> cbError = null, bool bProcessUnload = true)
	{
		Loader loader;
		// A second load of a known path reuses its loader, so the file is read once and the new
		// callbacks join the pending read.
		if (!_loaders.TryGetValue(path, out loader)) {
			loader = new Loader();
			loader.m_filePath = path;
			loader.bProcessUnload = bProcessUnload;
			_loaders[path] = loader;
			_queue.Add(loader);
		}
		// Any caller asking to keep the file pins it; a later default load does not unpin it.
		if (!bProcessUnload) {
			loader.bProcessUnload = false;
		}
		// If the file is already read, cbLoaded runs at once inside this call and cbError is not
		// kept.
		if (loader.IsEnd) {
			if (cbLoaded != null) cbLoaded(loader);
			return;
		}
		if (cbLoaded != null) loader.aCbLoaded.Add(cbLoaded);
		if (cbError != null) loader.aCbError.Add(cbError);
	}

	public void loadArray(IList paths)
	{
		foreach (object path in paths) {
			load(AScomp.toString(path));
		}
	}

	//! 処理をまたいで使うものを先に読む
	public void preloadArray(IList paths)
	{
		foreach (object path in paths) {
			load(AScomp.toString(path), null, null, false);
		}
	}

	//! 読み込み待ちが無い
	public bool isLoaded()
	{
		// This is also true when nothing was ever requested, or right after loadCancelAll.
		return _queue.Count == 0;
	}

	//! そのファイルを読み終えた (空文字ならすべて)
	public bool isLoaded(string path)
	{
		if (string.IsNullOrEmpty(path)) return isLoaded();
		Loader loader;
		return _loaders.TryGetValue(path, out loader) && loader.IsEnd;
	}

	public bool isLoadedArray(IList paths)
	{
		// An empty list gives true.
		foreach (object path in paths) {
			Loader loader;
			if (!_loaders.TryGetValue(AScomp.toString(path), out loader) || !loader.IsEnd) return false;
		}
		return true;
	}

	//! 毎フレーム: 待っているものを読み終える (コールバックが例外で抜けても、残りは待ったままで次のフレームに読む)
	public void control()
	{
		// n is fixed at the start, so loads queued by callbacks wait a frame: with 3 queued, if
		// the first callback queues one more, this frame reads 3 and the new one is read next
		// frame.
		for (int n = _queue.Count; n > 0 && _queue.Count > 0; n--) {
			Loader loader = _queue[0];
			_queue.RemoveAt(0);
			string file = Path.Combine(m_resourceRoot, loader.m_filePath);
			// A missing file gives zero-length bytes, not null, so it still ends; createXml then
			// returns an empty element.
			loader.m_bytes = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
			loader.IsEnd = true;
			// The callbacks are copied and cleared before they run, so a callback that loads this
			// same path is called at once (IsEnd is already true) instead of being added to the
			// list being looped over.
			Action<IResourceLoader>[] aCb = loader.aCbLoaded.ToArray();
			loader.aCbLoaded.Clear();
			loader.aCbError.Clear();
			foreach (Action<IResourceLoader> cb in aCb) {
				cb(loader);
			}
		}
	}

	public void loadCancelAll()
	{
		// Queued paths also leave _loaders, so their callbacks never fire and a later load starts
		// over; files already read stay.
		foreach (Loader loader in _queue) {
			_loaders.Remove(loader.m_filePath);
		}
		_queue.Clear();
	}

	//! 途中で捨てられた読み込みの後始末
	public void releaseDestroyLoaders()
	{
		// The values are copied first because entries are removed from the dictionary inside the
		// loop.
		foreach (Loader loader in new List<Loader>(_loaders.Values)) {
			if (loader.IsEnd && loader.m_bytes == null) {
				_loaders.Remove(loader.m_filePath);
			}
		}
	}

	//==============================================================================
	// 解放
	//------------------------------------------------------------------------------
	public void unload(string path)
	{
		Loader loader;
		// Only finished, unpinned entries go; a queued load is left to complete.
		if (path != null && _loaders.TryGetValue(path, out loader) && loader.IsEnd && loader.bProcessUnload) {
			_loaders.Remove(path);
		}
	}

	public void forceUnload(string path)
	{
		Loader loader;
		// This ignores pinning and pending state; a queued loader also leaves the queue, so its
		// callbacks never run.
		if (path != null && _loaders.TryGetValue(path, out loader)) {
			_queue.Remove(loader);
			_loaders.Remove(path);
		}
	}

	public void unloadArray(IList paths)
	{
		foreach (object path in paths) {
			unload(AScomp.toString(path));
		}
	}

	public void skipProcessUnload(string path, bool bSkip)
	{
		// This protects the path only from processUnload; unload and forceUnload still drop it.
		if (bSkip) _skipProcessUnload.Add(path);
		else _skipProcessUnload.Remove(path);
	}

	//! 処理の切り替え: 次の処理が先に読むもの (aKeep) と残すもの以外を捨てる
	public void processUnload(string[] aKeep)
	{
		List<string> keep = new List<string>(aKeep ?? new string[0]);
		foreach (Loader loader in new List<Loader>(_loaders.Values)) {
			// Unfinished loads survive a switch, as do pinned ones.
			if (loader.IsEnd && loader.bProcessUnload && !keep.Contains(loader.m_filePath) && !_skipProcessUnload.Contains(loader.m_filePath)) {
				_loaders.Remove(loader.m_filePath);
			}
		}
	}

	//==============================================================================
	// 生成
	//------------------------------------------------------------------------------
	//! 絵の代わりのラベル表の置き場所 (swf のパスから .swf を除いたフォルダにシンボル名.labels、子の名前表はシンボル名.children)
	public static string m_clipLabelRoot = Path.Combine(AppContext.BaseDirectory, "resources");

	//! swf のシンボルからクリップを作る (絵が無いので名前だけの空のクリップ)。
	//! ラベル表があれば、そのラベルを 1 コマに 1 つずつ順に持つクリップにする。
	//! 子の表 (1 行に「子のパス [ラベル ...]」) があれば、その空の子を持たせる (ラベルがあればそのラベルの子)
	public MovieClip createResource(string symbol, string swfPath)
	{
		// For example, symbol "questDetailWindowMc" in "Event/questDetailWindow.swf" reads
		// m_clipLabelRoot/Event/questDetailWindow/questDetailWindowMc.labels.
		string file = Path.Combine(m_clipLabelRoot, Path.ChangeExtension(swfPath ?? string.Empty, null), symbol + ".labels");
		string children = Path.ChangeExtension(file, ".children");
		MovieClip mc = _labelledClip(symbol, File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
		if (File.Exists(children)) {
			foreach (string line in File.ReadAllLines(children)) {
				// Words are split on any whitespace, with empty entries dropped.
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				if (words.Length == 1) { mc.getChildByTree(words[0]); continue; }
				// For "a.b.c open close", a clip named c with those two labels is added under the
				// child at "a.b"; a path with no dot goes directly under the root clip.
				int dot = words[0].LastIndexOf('.');
				DisplayObjectContainer parent = (dot < 0) ? mc : mc.getChildByTree(words[0].Substring(0, dot));
				MovieClip child = _labelledClip(symbol + "." + words[0], words[1..]);
				child.name = words[0].Substring(dot + 1);
				parent.addChild(child);
			}
		}
		// The name is set after the children are added, overriding whatever the constructor gave.
		mc.name = symbol;
		return mc;
	}

	private static MovieClip _labelledClip(string symbol, string[] names)
	{
		if (names.Length == 0) return new MovieClip(symbol);
		FrameLabel[] labels = new FrameLabel[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Frames are 1-based: lines "open" and "close" put open on frame 1 and close on frame
			// 2, each trimmed.
			labels[i] = new FrameLabel(names[i].Trim(), i + 1);
		}
		return new MovieClip(symbol, labels.Length, labels);
	}

	public MovieClip createResource(string symbol, string swfPath, object x, object y)
	{
		MovieClip mc = createResource(symbol, swfPath);
		// A null coordinate leaves that position as created; other values go through
		// AScomp.toFloat.
		if (x != null) mc.x = AScomp.toFloat(x);
		if (y != null) mc.y = AScomp.toFloat(y);
		return mc;
	}

	public bool isCreatreResource(string symbol, string swfPath)
	{
		Loader loader;
		// symbol is not used; the answer is only whether swfPath has a finished loader.
		return _loaders.TryGetValue(swfPath, out loader) && loader.IsEnd;
	}

	public BitmapArk createBitmap(string path)
	{
		return new BitmapArk();
	}

	//! 読んだ xml。読んでいない・空のときは子の無い要素
	public XMLNode createXml(string path)
	{
		Loader loader;
		if (path != null && _loaders.TryGetValue(path, out loader) && loader.m_bytes != null && loader.m_bytes.Length > 0) {
			// The bytes are decoded as UTF-8 and parsed again on each call.
			return XMLNode.parse(Encoding.UTF8.GetString(loader.m_bytes));
		}
		return new XMLNode();
	}
}
