/*
 * Drives a movie clip's horizontal scale as the ratio of the current value to the maximum,
 * starting from zero.
 */
using System;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.m3ds;
using pumpkin.data;
using pumpkin.text;

public class GaugeUI {

	private const int RoundDigit = 3;
	
	private MovieClip gaugeMc;
	private float nowValue;
	private float maxValue;
	
	public GaugeUI (MovieClip _gaugeMc, float _nowValue, float _maxValue) {	
			gaugeMc = _gaugeMc;
			gaugeMc.scaleX = 0;
			nowValue = _nowValue;
			maxValue = _maxValue;
			updateGauge();
	}
	
	public void setValue(float value) {
			// Values above the maximum are clamped, but negatives pass through.
			if (value > maxValue) {
					nowValue = maxValue;
			} else {
					nowValue = value;
			}
			updateGauge();
	}
	
	private void updateGauge () {
			// For example, 2 of 3 gives 0.667 after rounding to three places.
			float gaugeScale = (float)(Math.Round((nowValue / maxValue), RoundDigit));
			if (gaugeScale > 1) {
					gaugeScale = 1;
			}
			gaugeMc.scaleX = gaugeScale;
	}	
	
}	//class GaugeUI
