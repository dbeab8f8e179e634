using System.Collections;
using pumpkin.display;

/// <summary>
/// Damage number popped up where a hit lands (EffectHitBase). A critical, a finishing blow, MP
/// damage and a reflected hit pick their own symbol of the hit swf.
/// </summary>
public class EffectHit : EffectHitBase
{
	public EffectHit(DisplayObject parent, AsPoint pos, int value, int hitType, int hpmax, int division, bool bFinish, bool bCritical,
		int tension, bool bMp, int baseDamage, bool bSlayer, int bonusRate, bool bReflect)
	{
		string symbol = bMp ? "MpDamageEffectMc"
			: bCritical ? "CriticalDamageEffectMc"
			: bFinish ? "FinishDamageEffectMc"
			: bReflect ? "ReflectDamageEffectMc"
			: "DamageEffectMc";
		McManager.NoErrorCheck();
		construct(ResourceManager.getInstance().createResource(symbol, (string)getSwfPath()[0]), parent, pos);
		_setValue(value, division, bCritical);
	}

	public static ArrayList getSwfPath()
	{
		return new ArrayList(new string[] { "Effect/ParadeEffect.swf" });
	}
}
