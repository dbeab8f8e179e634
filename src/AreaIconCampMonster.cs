using pumpkin.display;
using UnityEngine;

/// <summary>
/// Stands in for the missing monster that a script sets at a camp (set-monster-in-camp): it loads
/// the species' clip and calls back when it stands there; remove takes it away and calls back on
/// the next frame.
/// </summary>
public class AreaIconCampMonster : AreaIconBase
{
	private ZnCallback.DefaultCallback _cbRemoved;

	public AreaIconCampMonster(int speciesId, PriorityAreaMap priority, int placeId, float offsetX, float offsetY, bool bFlip, bool bAnime, ZnCallback.DefaultCallback cbLoaded)
		: base(priority)
	{
		m_speciesId = speciesId;
		m_placeId = placeId;
		m_id = speciesId;
		m_iconType = AreaIcon.ID_CAMPMONSTERICON;
		string swf = MonsterCommon.getMonsterSwfPathBySpeciesId(speciesId);
		ResourceManager.getInstance().load(swf, delegate(ResourceManager.IResourceLoader loader) {
			_setIconMc(ResourceManager.getInstance().createResource("IconMc", swf));
			_iconMc.x = offsetX;
			_iconMc.y = offsetY;
			if (bFlip) _iconMc.scaleX = -_iconMc.scaleX;
			if (bAnime) ZnUtils.playLabel(_iconMc, "in");
			if (cbLoaded != null) cbLoaded();
		});
	}

	public int m_speciesId { get; private set; }
	public int m_placeId { get; private set; }

	//! 立つ拠点の位置
	public void setup(Vector3 orgPoint)
	{
		m_orgPoint = orgPoint;
	}

	//! 消す: 次のフレームで cbRemoved
	public void remove(ZnCallback.DefaultCallback cbRemoved)
	{
		if (_iconMc != null) ZnUtils.playLabel(_iconMc, "out");
		_cbRemoved = cbRemoved;
	}

	public override void control()
	{
		if (_cbRemoved != null) {
			ZnCallback.DefaultCallback cb = _cbRemoved;
			_cbRemoved = null;
			m_bVisible = false;
			cb();
		}
	}
}
