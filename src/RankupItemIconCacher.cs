/*
 * Caches PNG icon loaders per category-and-id key, keeping several per key so one icon can be
 * shown in more than one place at once. get reuses a loader that has no parent or creates one,
 * removeParentAll frees them all for reuse, and clear releases and forgets them all.
 */
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;

public class RankupItemIconCacher {
	
	private readonly Dictionary<string, List<PngImageLoader>> _cache = new Dictionary<string, List<PngImageLoader>>();

	public RankupItemIconCacher() {

	}

	public void clear() {
		foreach(var img in this._cache.Values.SelectMany((p)=>p)) {
			img.release();
		}
		this._cache.Clear();
	}

	private string _createKey(int category, int id) {
		// Category 2 with id 15 gives "2-15".
		return category + "-" + id;
	}

	public PngImageLoader get(int category, int id) {
		var key = this._createKey(category, id);

		if(this._cache.ContainsKey(key) == false) {
			this._cache[key] = new List<PngImageLoader>();
		}

		var list = this._cache[key];
		// A loader counts as free only while it has no parent, so the caller must attach it;
		// otherwise the next get returns the same one.
		var item = list.FirstOrDefault((p)=>(p.parent == null));
		if(item == null) {
			var fileName = ProfileSystem.m_pItemDataManager.getFileNameFromId(category, id, 0, true);
			item = new PngImageLoader(fileName, null, null);
			list.Add(item);
		}
		return item;
	}

	public void removeParentAll() {
		foreach(var img in this._cache.Values.SelectMany((p)=>p)) {
			img.removeParent();
		}
	}
}
