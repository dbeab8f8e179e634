using System.Collections.Generic;

/// <summary>
/// 数値カウンター
/// Written from its callers (the status bar's counters): a value kept between a minimum and a
/// maximum that AddAnimation moves from one number to another over a number of frames; each
/// queued animation runs after the one before, and Step advances one frame.
/// </summary>
public class NumericCount {
	private class Anime {
		public float m_from;
		public float m_to;
		public int m_frame;
	}

	private float _min;
	private float _max;
	private float _value;
	private List<Anime> _aAnime = new List<Anime>();
	private int _count;

	public NumericCount(float min, float max) {
		_min = min;
		_max = max;
	}

	public void Release() {
		_aAnime.Clear();
	}

	public void SetNumeric(float value) {
		_value = _limit(value);
	}

	public float GetNumeric() {
		return _value;
	}

	public bool m_bAnime { get { return _aAnime.Count > 0; } }

	public void AddAnimation(float from, float to, int frame) {
		_aAnime.Add(new Anime() { m_from = from, m_to = to, m_frame = frame > 0 ? frame : 1 });
	}

	public void ResetAnimation() {
		_aAnime.Clear();
		_count = 0;
	}

	/// <summary>1フレーム進める。値が変わったら true</summary>
	public bool Step() {
		if (_aAnime.Count == 0) return false;
		Anime anime = _aAnime[0];
		++_count;
		float prev = _value;
		_value = _limit(anime.m_from + (anime.m_to - anime.m_from) * _count / anime.m_frame);
		if (_count >= anime.m_frame) {
			_value = _limit(anime.m_to);
			_aAnime.RemoveAt(0);
			_count = 0;
		}
		return _value != prev;
	}

	private float _limit(float value) {
		if (value < _min) return _min;
		if (value > _max) return _max;
		return value;
	}
}
