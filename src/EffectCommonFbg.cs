/// <summary>
/// An EffectFbg of any swf and symbol set laid on a monster's own front, back and ground sprites
/// (the anger effect of the multiplayer battle); the caller controls it and asks isEndFbg.
/// </summary>
public class EffectCommonFbg : EffectFbg
{
	public EffectCommonFbg(MCMonster mcMons, string swfPath, string baseName)
		: base(false)
	{
		if (mcMons == null) return;
		_createFbgClip(swfPath, baseName, mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, mcMons.m_sprGroundNorm);
		setScaleFgb(new AsPoint(mcMons.m_bFlipX ? -1f : 1f, 1f));
	}
}
