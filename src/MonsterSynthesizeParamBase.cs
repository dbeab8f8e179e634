/*
 * Synthesis slot whose only difference from its parent is that the gauge starts hidden.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.utils;

public class MonsterSynthesizeParamBase : MonsterSynthesizeParam
{
	public MonsterSynthesizeParamBase(MovieClip baseMc, MovieClip circleMc)
		: base(baseMc, circleMc)
	{
		visibleGauge(false);
	}
}
