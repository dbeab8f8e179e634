/*
 * Splits "@"-separated messages into parts and replaces keywords in message text. keywordReplace
 * copies the default list for /name/ and /gold/, appends any entries from the caller, and for each
 * pattern that matches, calls its callback and substitutes the result. The callbacks read the user
 * profile at the moment of replacement, so the text shows the current name and gold.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// メッセージ置換情報
/// </summary>
public class MessageReplaceInfo
{
    /// <summary>
    /// 置換コールバック
    /// </summary>
    /// <returns>置換前文字列を返す</returns>
    public delegate string ReplaceCallback();

    public RegexPack m_keyward; //!< 置換キーワード
    public ReplaceCallback m_cbReplace; //!< 置換コールバック

    public MessageReplaceInfo(RegexPack keyward, ReplaceCallback cbReplace)
    {
        this.m_keyward = keyward;
        this.m_cbReplace = cbReplace;
    }
}


public class MessageUtil
{
    /// <summary>
    /// デフォルト置換情報
    /// </summary>
    private static ArrayList _A_DEFAULT_REPL_INFO = new ArrayList()
    {
        new MessageReplaceInfo( new RegexPack("/name/", "g"), _cbReplName),
        new MessageReplaceInfo( new RegexPack("/gold/", "g"), _cbReplGold),
    };

	/// <summary>
	/// バー区切りメッセージの分割
	/// </summary>
	/// <return>
	/// 分割された文字列の配列（System.Collections.ArrayList型）
	/// </return>
	public static ArrayList splitMessage(string msg)
	{
		// Each part loses at most one leading and one trailing newline; for example, "A\n@\nB"
		// gives ["A", "B"]. An empty input gives one empty part.
		ArrayList aMsg = new ArrayList(msg.Split(new char[]{'@'}));

		for (int i = 0; i < aMsg.Count; ++i)
		{
			aMsg[i] = Regex.Replace(Regex.Replace((string)aMsg[i], "^\n", string.Empty), "\n$", string.Empty);
		}

		return aMsg;
	}

	/// <summary>
	/// バー区切りメッセージからMessageLabel型配列を生成
	/// </summary>
	/// <return>
	/// 生成されたMessageLabel型の配列（ArrayList型）。
	/// </return>
	public static ArrayList createMessageLabelAry(string msg, string label)
	{
		ArrayList aMsg = splitMessage(msg);
		int num = aMsg.Count;
		ArrayList aMsgLabel = new ArrayList();

		for (int i = 0; i < num; ++i)
		{
			// Every part is paired with the same label.
			aMsgLabel.Add(new MessageLabel((string)aMsg[i], label));
		}

		return aMsgLabel;
	}

    /// <summary>
    /// メッセージキーワード置換
    /// </summary>
    /// <param name="msg">置換メッセージ文字列</param>
    /// <param name="aAddReplInfo">キーワード置換情報の追加リスト</param>
    /// <returns>置換文字列</returns>
    /// <remarks>
    /// メッセージのキーワードを動的に置換します。
    /// 利用可能なキーワードは下記です。
    /// - /name/ // ユーザ名
    /// - /gold/ // 所持金（全角変換済）
    /// </remarks>
    public static string keywordReplace(string msg, ArrayList aAddReplInfo=null)
    {
        // The shared static list is cloned so that the caller's additions do not accumulate in it
        // across calls. The clone is shallow, so the info objects themselves are shared.
        var aReplInfo = (_A_DEFAULT_REPL_INFO.Clone() as ArrayList);
        if (aAddReplInfo != null)
        {
            aReplInfo.AddRange(aAddReplInfo);
        }

        foreach (MessageReplaceInfo info in aReplInfo)
        {
            // A callback runs only when its pattern matches, so the profile is not read for
            // messages without that keyword. Later entries see text that earlier entries have
            // already replaced.
            if (info.m_keyward.IsMatch(msg))
            {
                string strRepl = info.m_cbReplace();
                msg = info.m_keyward.Replace(msg, strRepl);
            }
        }

        return msg;
    }


    /// <summary>
    /// 名前置換コールバック
    /// </summary>
    /// <returns>名前文字列</returns>
    private static string _cbReplName()
    {
        return ProfileSystem.m_profileUser.m_name;
    }

    /// <summary>
    /// 所持金置換コールバック
    /// </summary>
    /// <returns>所持金文字列</returns>
    private static string _cbReplGold()
    {
        var strGold = ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_gold.ToString());
        return strGold;
    }
}
