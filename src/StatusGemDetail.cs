/*
 * Shows the paid and free gem counts side by side. Each count has its own NumericCount with a 0 to
 * 99999999 range and a 3-frame animation. gemDetail holds the last target value for each count.
 * update() compares these targets with the profile's m_gemDetail and starts an animation for any
 * count that differs. It then steps both counters and rewrites the text of each one that reports
 * progress. Callers can also use the start methods to animate a count to a given value.
 */
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// エメラ内訳クラス
/// </summary>
public class StatusGemDetail
{
	/// <summary>
	/// 変化が終了するまでのフレーム数
	/// </summary>
	private	const	int		_CHANGE_FRAME		= 3;				// 変化が終了するまでのフレーム数

	/// <summary>
	/// move clip
	/// </summary>
	private	MovieClip	_mc;									// move clip

	/// <summary>
	/// This holds the current animation targets, not the values currently displayed.
	/// </summary>
	private Gem gemDetail;

	/// <summary>
	/// pay gem counter
	/// </summary>
	private	NumericCount	_payGemCounter;								// pay gem counter

	/// <summary>
	/// free gem counter
	/// </summary>
	private	NumericCount	_freeGemCounter;								// free gem counter

	/// <summary>
	/// payGem and freeGem set the starting display. The update() call at the end animates toward
	/// the profile's values if those differ.
	/// </summary>
	public StatusGemDetail(DisplayObject displayObjectParent, int payGem, int freeGem)
	{
        DisplayObjectContainer parent = displayObjectParent as DisplayObjectContainer;
		
		// リソース読み込み
		_mc			= (MovieClip)ResourceManager.getInstance().createResource("gemDetailMc", StatusBar.m_swfPath);
		parent.addChild(_mc);
		
		// 初期化
		gemDetail = new Gem(payGem, freeGem);

		{
			_payGemCounter	= new NumericCount(0, 99999999);
			_payGemCounter.SetNumeric(gemDetail.m_pay);
			// The text is written immediately, so the counts show before the first Step.
			_updateCountPayGem(_payGemCounter);
		}

		{
			_freeGemCounter = new NumericCount(0, 99999999);
			_freeGemCounter.SetNumeric(gemDetail.m_free);
			_updateCountFreeGem(_freeGemCounter);
		}
		// Both label texts are fetched by message id and written once, at construction.
		string gemText = MessageManager.getInstance().getMessage(2768);
		string freeGemText = MessageManager.getInstance().getMessage(2769);
		TextControl.setText(_mc.getChildByTree("textPayGemDt.textPayGemDt") as TextField, gemText, false);
		TextControl.setText(_mc.getChildByTree("textFreeGemDt.textFreeGemDt") as TextField, freeGemText, false);
	
		update();
	}

	/// <summary>
	/// release
	/// </summary>
	public	void	release()
	{
		if (_payGemCounter != null)
		{
			_payGemCounter.Release();
		}
		_payGemCounter	= null;

		if (_freeGemCounter != null)
		{
			_freeGemCounter.Release();
		}
		_freeGemCounter	= null;

		// Both counters are released before the clip is detached, and each step is guarded against
		// null.
		if (_mc != null)
		{
			if (_mc.parent != null)
			{
				_mc.parent.removeChild(_mc);
			}
			_mc = null;
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public	void	update()
	{
		// Example: gemDetail.m_pay is 100 and the profile has 130; startAnimationPayGem(130) runs
		// from 100 to 130 over 3 frames and stores 130, so the next update starts no new
		// animation.
		if (gemDetail.m_pay != ProfileSystem.m_profileUser.m_gemDetail.m_pay)
		{
			startAnimationPayGem(ProfileSystem.m_profileUser.m_gemDetail.m_pay);
		}
		
		if (gemDetail.m_free != ProfileSystem.m_profileUser.m_gemDetail.m_free)
		{
			startAnimationFreeGem(ProfileSystem.m_profileUser.m_gemDetail.m_free);
		}

		// Text is rewritten only on frames where Step returns true.
		if (_payGemCounter.Step() == true)
		{
			_updateCountPayGem(_payGemCounter);
		}
		
		if (_freeGemCounter.Step() == true)
		{
			_updateCountFreeGem(_freeGemCounter);
		}
	}
	
	public void startAnimationPayGem(int animetablePayGem)
	{
		_payGemCounter.ResetAnimation();
		// The animation starts from the stored target rather than the displayed value, so a change
		// in mid-animation restarts from the previous target. If a caller passes a value other
		// than the profile's, the next update animates back toward the profile's value.
		_payGemCounter.AddAnimation(gemDetail.m_pay, animetablePayGem, _CHANGE_FRAME);
		gemDetail.m_pay = animetablePayGem;
	}

	public void startAnimationFreeGem(int animetableFreeGem)
	{
		_freeGemCounter.ResetAnimation();
		_freeGemCounter.AddAnimation(gemDetail.m_free, animetableFreeGem, _CHANGE_FRAME);
		gemDetail.m_free = animetableFreeGem;
	}
	
	/// <summary>
	/// カウント数設定
	/// </summary>
	private void _updateCountPayGem(NumericCount payGemCounter)
	{
		// The count is formatted with ToString on the value that GetNumeric returns.
		var payGemCountString = payGemCounter.GetNumeric().ToString();
		TextControl.setText(_mc.getChildByName("numPayGemDt") as TextField, payGemCountString, false);
	}
	
	private void _updateCountFreeGem(NumericCount freeGemCounter)
	{
		var freeGemCountString = freeGemCounter.GetNumeric().ToString();
		TextControl.setText(_mc.getChildByName("numFreeGemDt") as TextField, freeGemCountString, false);
	}
}
