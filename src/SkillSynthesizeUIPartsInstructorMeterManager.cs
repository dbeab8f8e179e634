/*
 * Drives a SkillSynthesizeMeter from three observed inputs. The data and buff notify overloads
 * only cache their values, while a monster-selection status notify recalculates the percentage
 * through SkillSynthesizePercentageCalculator and pushes it to the meter. initialize creates the
 * meter on its first call and only updates it after that. It must run before any status notify,
 * because that notify uses the meter without a null check. control, reset and release forward to
 * the meter when it exists, and release also drops it so a later initialize builds a new one.
 */
using pumpkin.display;

public class SkillSynthesizeUIPartsInstructorMeterManager : ISkillSynthesizeObservable<SkillSynthesizeData>, ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>, ISkillSynthesizeObservable<SkillSynthesizeBuff>
{
	private SkillSynthesizeMeter _meter;

	private SkillSynthesizeBuff _buff;

	private SkillSynthesizeData _data;

	public SkillSynthesizeUIPartsInstructorMeterManager()
	{
	}

	public void initialize(MovieClip numMc, SkillSynthesizeSelectMonsterStatus status, SkillSynthesizeData data)
	{
		this._data = data;
		if (this._meter == null)
		{
			// _buff is passed as it stands, so it is still null here if no buff notify has arrived
			// yet.
			float inPercentage = SkillSynthesizePercentageCalculator.calcPercentage(this._data, status, this._buff);
			this._meter = new SkillSynthesizeMeter(numMc, inPercentage);
		}
		else
		{
			float percentage = SkillSynthesizePercentageCalculator.calcPercentage(this._data, status, this._buff);
			this._meter.setMeter(percentage);
		}
	}

	public void notify(SkillSynthesizeData data)
	{
		this._data = data;
	}

	public void notify(SkillSynthesizeBuff buff)
	{
		this._buff = buff;
	}

	public void notify(SkillSynthesizeSelectMonsterStatus status)
	{
		// An incomplete selection sets the meter to zero instead of computing a partial
		// percentage.
		if (status.m_bSelectCompleted)
		{
			float percentage = SkillSynthesizePercentageCalculator.calcPercentage(this._data, status, this._buff);
			this._meter.setMeter(percentage);
		}
		else
		{
			this._meter.setMeter(0f);
		}
	}

	public void control()
	{
		if (this._meter != null)
		{
			this._meter.control();
		}
	}

	public void release()
	{
		if (this._meter != null)
		{
			this._meter.release();
			this._meter = null;
		}
	}

	public void reset()
	{
		if (this._meter != null)
		{
			this._meter.reset();
		}
	}
}
