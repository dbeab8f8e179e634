/// <summary> キャンペーンインフォメーション 内部画面のベース(抽象クラス)</summary>
public abstract class CampaignInfomationContentView
{
	/// <summary>コンテンツのフェーズ取得</summary>
	public abstract CampaignInformation.ContentPhase contentPhase { get; }

	/// <summary> コンストラクタ </summary>
	public CampaignInfomationContentView(
		pumpkin.display.DisplayObjectContainer parent,
		pumpkin.display.MovieClip contentsArea,
		string rootSymbolName,
		string swfPath
	) {
		// 再のルートになるムービークリップを作成
		rootMc = ResourceManager.getInstance().createResource(rootSymbolName, swfPath);

		// 親設定
		_parent = parent;
		// The root clip is attached to the given parent here and detached again by release, so the
		// parent holds it only while this view is alive.
		_parent.addChild(rootMc);

		// 大きさを合わせる
		setContentsAreaSize(contentsArea);
	}

	/// <summary> コンテンツエリアのMCの大きさを設定 </summary>
	private void setContentsAreaSize(pumpkin.display.MovieClip contentsArea) {
		// Scales the root clip so its width and height equal those of the content-area clip; for
		// example, a 600×400 area gives a 600×400 root.
		rootMc.width = contentsArea.width;
		rootMc.height = contentsArea.height;
	}

	/// <summary>非表示の切り替え</summary>
	public virtual bool visible {
		// Visibility goes straight to the root clip; CampaignInformation sets it false to hide a
		// view while a switch is pending.
		get { return rootMc.visible; }
		set { rootMc.visible = value; }
	}

	/// <summary> 解放 </summary>
	public virtual void release() {
		// 子供のムービークリップを削除
		ZnUtils.removeParent(rootMc);

	}

	// 更新
	public abstract void control();


	// 親設定
	protected pumpkin.display.DisplayObjectContainer _parent;

	protected pumpkin.display.MovieClip rootMc;
}
