/*
 * Defines two sort orders by obtain time, with helpers that convert them to and from ints and to
 * button message ids. A setting object notifies m_update subscribers when its type actually
 * changes, or on forceNotify.
 */
using System;

// 召喚合成ソート方式
public enum SkillSynthesizeSortType
{
	// 入手日時.
	OBTAIN_ASC = 5,
	OBTAIN_DEC = 6,
};


// 召喚合成ソート方式ヘルパー.
public static class SkillSynthesizeSortTypeHelper
{
	public static int toInt(this SkillSynthesizeSortType type)
	{
		return (int)type;
	}

	// 無理やり.
	public static SkillSynthesizeSortType convert(int id)
	{
		switch (id)
		{
			case 5:
				return SkillSynthesizeSortType.OBTAIN_ASC;
			case 6:
				return SkillSynthesizeSortType.OBTAIN_DEC;
		}

		// Any other id falls back to OBTAIN_ASC, so convert(7) gives OBTAIN_ASC rather than
		// failing.
		return SkillSynthesizeSortType.OBTAIN_ASC;
	}

	// ボタン上に表示するメッセージ.
	public static int toButtonMessageId(this SkillSynthesizeSortType type)
	{
		switch (type)
		{
			case SkillSynthesizeSortType.OBTAIN_ASC:
				return 280;         // U_SKILLSYNTHE_0045:入手が新しい順
			case SkillSynthesizeSortType.OBTAIN_DEC:
				return 281;			// U_SKILLSYNTHE_0046:入手が古い順
		}
		// -1 is returned for any value other than the two members.
		return -1;
	}
}

// 召喚合成ソート設定クラス.
public class SkillSynthesizeSortSetting
{
	// アクション.
	public event Action<SkillSynthesizeSortSetting> m_update = (SkillSynthesizeSortSetting a) => { };

	// フィールド.
	private SkillSynthesizeSortType _type = SkillSynthesizeSortType.OBTAIN_ASC;

	// ソートのタイプ.
	public SkillSynthesizeSortType m_type
	{
		get
		{
			return _type;
		}
		set
		{
			// Assigning the current value again raises no event.
			if (_type != value)
			{
				_type = value;
				m_update(this);
			}
		}
	}

	// 強制更新を実施する.
	public void forceNotify()
	{
		// 更新を通知.
		m_update(this);
	}

	// 解放処理.
	public void release()
	{
		// 登録したActionをリセット.
		m_update = null;
	}
}
