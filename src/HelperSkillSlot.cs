/*
 * Fills and restyles numbered skill frames inside a display container, where frame N is the child
 * named "skill" + N + "Mc" and holds a seat clip, a level text field and two name text fields.
 * SkillSlotContainer finds the parts of one frame, and createContainers collects frames from slot
 * 1 upward until the first missing number. Each public helper either takes a root container and
 * builds that list itself, or takes a list built earlier so several calls can share one lookup.
 * Skills are matched to frames by their position in the list, after sorting by m_slot in the
 * monster overloads: the first entry fills slot 1, the second slot 2, and so on. The setupSkill
 * overloads then clear and hide the frames left unfilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;
using pumpkin.text;

/// <summary>
/// スキル表示枠ヘルパー
/// </summary>
public static partial class HelperSkillSlot
{
    /// <summary>
    /// スキル表示枠を作るクラス
    /// </summary>
    private class SkillSlotContainer : ISkillSlotContainer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objectContainer">表示オブジェクトコンテナ</param>
        /// <param name="slot">スロット番号</param>
        public SkillSlotContainer(DisplayObjectContainer objectContainer, int slot)
        {
            // The slot number is stored even when the frame is missing. The frame is looked up by
            // the name "skill" + slot + "Mc", so slot 3 looks for "skill3Mc", and a miss leaves
            // m_skillMc null.
            this.m_slot = slot;

            // スキル枠に出力
            m_skillMc =
                objectContainer.getChildByNameNullable("skill" + slot + "Mc")
                as MovieClip;

            // The part lookups below run only when the frame exists. For a missing frame, every
            // part property stays null and m_bExist reads false.
            if (m_bExist)
            {
                // 台
                m_skillSeatMc =
                    m_skillMc.getChildByName("skillSeatMc")
                    as MovieClip;

                // 名前出力      
                m_levelTextField =
                    m_skillMc.getChildByTree("skillLvMc.textDt")
                    as TextField;

                m_skillTextDt =
                    m_skillMc.getChildByTree("skillNameMc.textDt")
                    as TextField;

                // noTextDt is the optional field for the "none" text. When a frame lacks it, this
                // property is null and the helpers below write the "none" message into
                // skillNameMc.textDt instead.
                m_noSkillTextDt =
                    m_skillMc.getChildByTree("skillNameMc.noTextDt")
                    as TextField;
            }
        }

        /// <summary>
        /// 有効?
        /// </summary>
        public bool m_bExist{ get{ return m_skillMc != null; } }

        /// <summary>
        /// スロット番号
        /// </summary>
        public int m_slot { get; private set; }

        /// <summary>
        /// スキル枠
        /// </summary>
        public MovieClip m_skillMc { get; private set; }

        /// <summary>
        /// 台
        /// </summary>
        public MovieClip m_skillSeatMc { get; private set; }

        /// <summary>
        /// スキルレベル
        /// </summary>
        public TextField m_levelTextField { get; private set; }

        /// <summary>
        /// スキル名
        /// </summary>
        public TextField m_skillTextDt { get; private set; }

        /// <summary>
        /// スキル名(なしテキスト）
        /// </summary>
        public TextField m_noSkillTextDt { get; private set; }

        /// <summary>
        /// コンテナ生成
        /// </summary>
        /// <param name="objectContainer">ベースに成る表示オブジェクト</param>
        /// <returns>見つけたオブジェクトの配列</returns>
        public static List<ISkillSlotContainer> createContainers(DisplayObjectContainer objectContainer)
        {
            // スロット数は4つだけだけどね。
            var aContainer = new List<ISkillSlotContainer>(4);

            // Slots are numbered from 1 and probed in order. The list grows past its initial
            // capacity of 4 if more frames exist.
            int slot = 1;
            while (true)
            {
                var container = new SkillSlotContainer(objectContainer, slot);
                
                if (container.m_bExist)
                {
                    aContainer.Add(container);
                }
                else
                {
                    // The first missing number ends the scan. With skill1Mc, skill2Mc and skill4Mc
                    // present, only slots 1 and 2 are returned, and the list is empty when
                    // skill1Mc is absent.
                    break;
                }
                slot++;
            }

            // Slot numbers in the result are unique and consecutive from 1, which lets callers key
            // them with ToDictionary without a duplicate-key exception.
            return aContainer;
        }

        /// <summary>
        /// 台座表示変更
        /// </summary>
        /// <param name="bVisible">表示する?</param>
        public void changeVisibleSeat( bool bVisible )
        {
            // There is no null check here, so this relies on the frame having a skillSeatMc child.
            m_skillSeatMc.visible = bVisible;
        }

        /// <summary>
        /// リセット
        /// </summary>
        public void reset()
        {
            // Clears all three text fields, then parks the seat on the "skill1" label and shows
            // it. Every slot gets the slot-1 label here, unlike setupSeatColor, which gives each
            // seat its own label.
            resetText();
            ZnUtils.StopLabel(m_skillSeatMc, "skill1");

            m_skillSeatMc.visible = true;
        }

        /// <summary>
        /// テキストリセット
        /// </summary>
        public void resetText()
        {
            // Each field is optional, so each one is cleared only when present, and a frame
            // missing all three is left as it is.
            if (m_levelTextField != null)
            {
                TextControl.setText(m_levelTextField, string.Empty);
            }

            if (m_skillTextDt != null)
            {
                TextControl.setText(m_skillTextDt, string.Empty);
            }

            if (m_noSkillTextDt != null)
            {
                TextControl.setText(m_noSkillTextDt, string.Empty);
            }
        }
    }

    /// <summary>
    /// Read-only view of one skill frame used by the list-based overloads. m_slot is the key those
    /// overloads index by, so frames in one list need distinct slot numbers.
    /// </summary>
    public interface ISkillSlotContainer
    {
        /// <summary>
        /// 有効?
        /// </summary>
        bool m_bExist { get; }

        /// <summary>
        /// スロット番号
        /// </summary>
        int m_slot { get; }

        /// <summary>
        /// スキル枠
        /// </summary>
        MovieClip m_skillMc { get; }

        /// <summary>
        /// 台
        /// </summary>
        MovieClip m_skillSeatMc { get; }

        /// <summary>
        /// スキルレベル
        /// </summary>
        TextField m_levelTextField { get; }

        /// <summary>
        /// スキル名
        /// </summary>
        TextField m_skillTextDt { get; }
        
        /// <summary>
        /// スキル名(なしテキスト）
        /// </summary>
        TextField m_noSkillTextDt { get; }

        /// <summary>
        /// リセット
        /// </summary>
        void reset();

        /// <summary>
        /// テキストリセット
        /// </summary>
        void resetText();

        /// <summary>
        /// 台座表示変更
        /// </summary>
        /// <param name="bVisible">表示する?</param>
        void changeVisibleSeat(bool bVisible);
    }

    /// <summary>
    /// These are the name parts of a frame, "skill" + N + "Mc". changeAllEnable builds frame names
    /// from them, and setupSeatColor uses _PREFIX + slot as a seat label.
    /// </summary>
    private const string _PREFIX = "skill";
    private const string _SUFFIX = "Mc";
    /// <summary>
    /// Color tag for gray 0x808080, put in front of text to show a skill or a "none" entry as
    /// disabled. It is built once, when the class is first used.
    /// </summary>
    private static readonly string _DISABLE_TAG = TextControl.createColorTag(0x808080);
    
    /// <summary>
    /// リセット
    /// </summary>
    /// <param name="rootObjContainer">対象となるオブジェクト</param>
    public static void reset(DisplayObjectContainer rootObjContainer)
    {
        // Builds the frame list from the root and resets every frame in it. Frames after the first
        // missing slot number are not reached.
        var aContainer = SkillSlotContainer.createContainers(rootObjContainer);

        reset(aContainer);
    }

    /// <summary>
    /// リセット
    /// </summary>
    /// <param name="container">対象となるオブジェクト</param>
    public static void reset(IList<ISkillSlotContainer> container)
    {
        foreach (var a in container)
        {
            a.reset();
        }
    }        

    /// <summary>
    /// スキル枠の色変更処理
    /// </summary>
    /// <param name="rootObjContainer">更新対象ルートコンテナ</param>
    public static void setupSeatColor(DisplayObjectContainer rootObjContainer)
    {
        var aContainer = SkillSlotContainer.createContainers(rootObjContainer);

        setupSeatColor(aContainer);
    }

    /// <summary>
    /// スキル枠の色変更処理
    /// </summary>
    /// <param name="aContainer">枠</param>
    public static void setupSeatColor(List<ISkillSlotContainer> aContainer)
    {
        foreach (var container in aContainer)
        {
            // Each seat stops on the label named after its own slot, so slot 2's seat goes to
            // "skill2". This is the per-slot counterpart of the "skill1" label that reset sets.
            ZnUtils.StopLabel(container.m_skillSeatMc, _PREFIX + container.m_slot);
        }
    }

    /// <summary>
    /// スキル枠の表示処理
    /// </summary>
    /// <param name="rootObjContainer">更新対象ルートコンテナ</param>
    /// <param name="aDisplaySkill">必要ならリストを上書きする</param>
    public static void setupSkill(DisplayObjectContainer rootObjContainer, List<ProfileMonsterSkill> aDisplaySkill)
    {
        var aContainer = SkillSlotContainer.createContainers(rootObjContainer);
        setupSkill(aContainer, aDisplaySkill);
    }

    /// <summary>
    /// スキル枠の表示処理
    /// </summary>
    /// <param name="aSkillSlotContainer">情報になるスキルコンテナ</param>
    /// <param name="aDisplaySkill">必要ならリストを上書きする</param>
    public static void setupSkill(IList<ISkillSlotContainer> aSkillSlotContainer, List<ProfileMonsterSkill> aDisplaySkill)
    {
        // Keys the frames by slot number so a list position can be looked up directly.
        // ToDictionary throws if two frames in the list share an m_slot.
        Dictionary<int, ISkillSlotContainer> container = aSkillSlotContainer.ToDictionary(p => p.m_slot);
        // Records which slots received a skill, so the hiding pass below leaves them alone.
        var visibleSlot = new HashSet<int>();

        // 引き渡されたスキルコンテナに情報挿入処理
        foreach (var data in aDisplaySkill.Select((p, i) => new { skill = p, slot = i + 1 }))
        {
            // The skill at list index i goes to slot i + 1, whatever its own m_slot is. Entries
            // beyond the last frame find no container and are skipped without being recorded.
            var mc = container.ContainsKey(data.slot) ? container[data.slot] : null;
            if(mc == null){ continue;}
            // The hiding pass of an earlier call may have turned this seat off, so it is switched
            // back on before any text is written.
            mc.changeVisibleSeat(true);

            if (data.skill.m_bNothingSkill)
            {
                // For an empty skill, the "none" message goes to noTextDt when the frame has one,
                // otherwise to the name field. The level field is not written, so any level text
                // already there stays.
                TextControl.setText(
                    mc.m_noSkillTextDt ?? mc.m_skillTextDt,
                    MessageManager.getInstance().getMessage(64 /* なし */));               
            }
            else
            {
                string text;

                // The level text is message 217 followed by the level number in decimal digits,
                // then passed as a whole through ZnUtils.str2zenkaku.
                text = MessageManager.getInstance().getMessage(217 /* Lv */) + data.skill.m_level;
                text = ZnUtils.str2zenkaku(text);

                TextControl.setText(mc.m_levelTextField, text);
                TextControl.setText(mc.m_skillTextDt, data.skill.m_skillParam.m_name);
            }

            visibleSlot.Add(data.slot);
        }

        // 残りのスキル枠を非表示にする
        for (int slot = 1; ; slot++)
        {
            // Filled slots are stepped over instead of ending the loop, so hiding continues past
            // them.
            if (visibleSlot.Contains(slot)) { continue; }            

            var mc = container.ContainsKey(slot) ? container[slot] : null;
            // Counting stops at the first slot number with no frame. With frames 1 to 4 and two
            // skills, slots 3 and 4 are cleared and hidden, and slot 5 ends the loop. A frame
            // after a gap in the numbering is never reached.
            if (mc != null && mc.m_bExist)
            {
                mc.resetText();
                mc.changeVisibleSeat(false);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// スキル枠の表示処理
    /// </summary>
    /// <param name="rootObjContainer">更新対象ルートコンテナ</param>
    /// <param name="monster">情報の対象になるモンスター</param>
    /// <param name="aDisplaySkill">必要ならリストを上書きする</param>
    public static void setupSkill(DisplayObjectContainer rootObjContainer, ProfileMonster monster, List<ProfileMonsterSkill> aDisplaySkill = null)
    {
        // An explicit list is ordered by m_slot and then placed by position, so a list holding
        // slots 2 and 4 fills frames 1 and 2. Without a list, the monster's full slot-ordered list
        // is used.
        var aSkill =
            aDisplaySkill != null
            ? aDisplaySkill.OrderBy(p => p.m_slot).ToList()
            : monster.getAllSkillOrderbySlot(false); // 実際は利用できないスロットにもスキルが入っているので、上書きする。

        // Collects the slots that were filled here; the second loop skips every slot in this set.
        var vanishSlot = new HashSet<int>();

        foreach (var data in aSkill.Select((p, i) => new { skill = p, slot = i + 1 }))
        {
            // Each frame is looked up fresh from the root for its slot instead of through
            // createContainers, so a gap in the numbering does not stop this pass.
            var mc = new SkillSlotContainer(rootObjContainer, data.slot);
            
            if (mc.m_bExist)
            {
                // Slots above the monster's m_numSkillSlot are skipped and not recorded, so the
                // second loop hides them. With m_numSkillSlot 2 and four skills, only frames 1 and
                // 2 are filled.
                if(data.slot > monster.m_numSkillSlot) { continue; }
                mc.changeVisibleSeat(true);
                
                if (data.skill.m_bNothingSkill)
                {
                    TextControl.setText(
                        mc.m_noSkillTextDt ?? mc.m_skillTextDt,
                        MessageManager.getInstance().getMessage(64 /* なし */));
                }
                else
                {
                    string text;

                    text = MessageManager.getInstance().getMessage(217 /* Lv */) + data.skill.m_level;
                    text = ZnUtils.str2zenkaku(text);

                    TextControl.setText(mc.m_levelTextField, text);
                    TextControl.setText(mc.m_skillTextDt, data.skill.m_skillParam.m_name);
                }

                vanishSlot.Add(data.slot);
            }
        }
        

        // Clears and hides every unfilled frame from slot 1 upward, stopping at the first frame
        // number that does not exist.
        for (int slot = 1; ; slot++)
        {
            var mc = new SkillSlotContainer(rootObjContainer, slot);
            if (vanishSlot.Contains(slot)) { continue; }

            if (mc.m_bExist)
            {
                mc.resetText();
                mc.changeVisibleSeat(false);
            }
            else
            {
                break;
            }
        }        
    }

    /// <summary>
    /// スキル枠の表示処理
    /// </summary>
    /// <param name="aSkillSlotContainer">更新対象コンテナ配列</param>
    /// <param name="monster">情報の対象になるモンスター</param>
    /// <param name="aDisplaySkill">必要ならリストを上書きする</param>
    public static void setupSkill(IList<ISkillSlotContainer> aSkillSlotContainer, ProfileMonster monster, List<ProfileMonsterSkill> aDisplaySkill = null)
    {
        
        // Uses the same ordering and position rule as the root-based overload above.
        var aSkill =
            aDisplaySkill != null
            ? aDisplaySkill.OrderBy(p => p.m_slot).ToList()
            : monster.getAllSkillOrderbySlot(false); // 実際は利用できないスロットにもスキルが入っているので、上書きする。
        
        Dictionary<int, ISkillSlotContainer> container = aSkillSlotContainer.ToDictionary(p => p.m_slot);
        
        var vanishSlot = new HashSet<int>();

        // The slots not added to the set it fills are cleared and hidden afterwards.
        foreach (var data in aSkill.Select((p, i) => new { skill = p, slot = i + 1 }))
        {
            var mc = container.ContainsKey(data.slot) ? container[data.slot] : null;

            if (mc != null)
            {
                // Frames above m_numSkillSlot are left out of the set, so the pass below clears
                // and hides them.
                if (data.slot > monster.m_numSkillSlot) { continue; }

                mc.changeVisibleSeat(true);

                if (data.skill.m_bNothingSkill)
                {
                    TextControl.setText(
                        mc.m_noSkillTextDt ?? mc.m_skillTextDt,
                        MessageManager.getInstance().getMessage(64 /* なし */));
                }
                else
                {
                    string text;

                    text = MessageManager.getInstance().getMessage(217 /* Lv */) + data.skill.m_level;
                    text = ZnUtils.str2zenkaku(text);

                    TextControl.setText(mc.m_levelTextField, text);
                    TextControl.setText(mc.m_skillTextDt, data.skill.m_skillParam.m_name);
                }

                vanishSlot.Add(data.slot);
            }
        }

        // 残りのスキル枠を非表示にする
        foreach (var slotContainer in container.Values)
        {
            // This pass walks every frame in the dictionary, unlike the root-based overloads. A
            // frame after a gap in slot numbers is therefore still hidden when unfilled.
            if (vanishSlot.Contains(slotContainer.m_slot)) { continue; }

            slotContainer.resetText();
            slotContainer.changeVisibleSeat(false);
        }
    }

    /// <summary>
    /// スキル枠の表示処理 2012/04/03分だけどレベル制にしているため
    /// </summary>
    /// <param name="rootObjContainer">更新対象ルートコンテナ</param>
    /// <param name="monster">情報の対象になるモンスター</param>
    /// <param name="aDisplaySkill">必要ならリストを上書きする</param>
    public static void setupSkillByLevel(DisplayObjectContainer rootObjContainer, ProfileMonster monster, List<ProfileMonsterSkill> aDisplaySkill = null)
    {
        // Uses the same ordering and position rule as setupSkill. This variant never changes seat
        // visibility and only touches frames that some list entry reaches.
        var aSkill =
            aDisplaySkill != null
            ? aDisplaySkill.OrderBy(p => p.m_slot).ToList()
            : monster.getAllSkillOrderbySlot(false); // 実際は利用できないスロットにもスキルが入っているので、上書きする。

        foreach (var data in aSkill.Select((p, i) => new { skill = p, slot = i + 1 }))
        {
            var mc = new SkillSlotContainer(rootObjContainer, data.slot);
            
            // Same test as m_bExist; a missing frame is skipped silently.
            if (mc.m_skillMc != null)
            {
                // スキル枠が、モンスターのスキルスロット数より大きかったらリセットして次へ。
                if (data.slot > monster.m_numSkillSlot)
                {
                    // Frames above m_numSkillSlot get their text cleared, but their seat
                    // visibility is left unchanged.
                    mc.resetText();
                    continue;
                }

                // スキル表示
                if (data.skill.m_bNothingSkill)
                {
                    // An empty skill shows the "none" message grayed by _DISABLE_TAG, where
                    // setupSkill writes it in the normal color.
                    TextControl.setText(
                        mc.m_noSkillTextDt ?? mc.m_skillTextDt,
                        _DISABLE_TAG + MessageManager.getInstance().getMessage(64 /* なし */));
                }
                // スキルレベルがモンスターのレベルより高かったら色つける
                else if (data.skill.m_level > monster.m_level)
                {
                    // スキルレベル
                    string text;
                    // This branch runs when the skill level is above the monster's level, e.g. a
                    // level 12 skill on a level 10 monster. The tag is added after the conversion,
                    // so str2zenkaku never sees the tag.
                    text = MessageManager.getInstance().getMessage(217 /* Lv */) + data.skill.m_level;
                    text = _DISABLE_TAG + ZnUtils.str2zenkaku(text);
                    TextControl.setText(mc.m_levelTextField, text);

                    // スキル名
                    string skillName = _DISABLE_TAG + data.skill.m_skillParam.m_name;
                    TextControl.setText(mc.m_skillTextDt, skillName);
                }
                else
                {
                    // A level equal to or below the monster's level is written with no color tag;
                    // a level 10 skill on a level 10 monster lands here.
                    string text;

                    text = MessageManager.getInstance().getMessage(217 /* Lv */) + data.skill.m_level;
                    text = ZnUtils.str2zenkaku(text);

                    TextControl.setText(mc.m_levelTextField, text);
                    TextControl.setText(mc.m_skillTextDt, data.skill.m_skillParam.m_name);
                }
            }
        }        
    }

    /// <summary>
    /// 有効スキルと無効スキルの変更処理
    /// </summary>
    /// <param name="rootObjContainer">更新オブジェクトコンテナ</param>
    /// <param name="enableSlot">有効にするスロット</param>
    public static void changeEnableAndDisable(DisplayObjectContainer rootObjContainer, SkillSynthesizeSkillSlot enableSlot)
    {
        // The chosen slot is turned into its slot number by
        // SkillSynthesizeSkillSlotHelper.toDefineInt and then compared with 1 to 4.
        var enableSlotNumber = SkillSynthesizeSkillSlotHelper.toDefineInt(enableSlot);
     
        // Exactly four frames are addressed, however many exist. The chosen frame goes to the
        // "onMouse" label and the other three to "disable", and a number outside 1 to 4 leaves all
        // four disabled.
        for (int slot = 1; slot <= 4; slot++)
        {
            var mc = new SkillSlotContainer(rootObjContainer, slot);

            if (slot == enableSlotNumber)
            {      
                ZnUtils.StopLabel(mc.m_skillMc, "onMouse");
            }
            else
            {
                ZnUtils.StopLabel(mc.m_skillMc, "disable");
            }
        }
    }

    /// <summary>
    /// 全て有効化
    /// </summary>
    /// <param name="rootObjContainer">更新オブジェクトコンテナ</param>
    /// <param name="bEnable">すべて有効？</param>
    public static void changeAllEnable(DisplayObjectContainer rootObjContainer, bool bEnable)
    {
        // Looks up skill1Mc to skill4Mc by tree path and puts all four on "onMouse" when bEnable
        // is true, otherwise on "disable".
        for (int slot = 1; slot <= 4; slot++)
        {
            var mc = rootObjContainer.getChildByTree(_PREFIX + slot + _SUFFIX) as MovieClip;
            ZnUtils.StopLabel(mc, bEnable ? "onMouse" : "disable");
        }
    }

    /// <summary>
    /// Builds the frame list from the root and hands it to the list overload, so frames after the
    /// first missing slot number are not touched.
    /// </summary>
    public static void changeTextColorOnlyNothingSkill(DisplayObjectContainer rootObjContainer, ProfileMonster monster, List<ProfileMonsterSkill> aDisplaySkill = null)
    {
        IList<ISkillSlotContainer> aContainer = SkillSlotContainer.createContainers(rootObjContainer);
        changeTextColorOnlyNothingSkill(aContainer, monster, aDisplaySkill);
    }

    /// <summary>
    /// 空きスキル枠の「なし」だけを灰色にする
    /// </summary>
    public static void changeTextColorOnlyNothingSkill(IList<ISkillSlotContainer> aSkillSlotContainer, ProfileMonster monster, List<ProfileMonsterSkill> aDisplaySkill = null)
    {
        // The order and position rule match setupSkill, but m_numSkillSlot is not checked here, so
        // a "none" entry beyond the usable slots is grayed as well.
        var aSkill =
            aDisplaySkill != null
            ? aDisplaySkill.OrderBy(p => p.m_slot).ToList()
            : monster.getAllSkillOrderbySlot(false);

        Dictionary<int, ISkillSlotContainer> container = aSkillSlotContainer.ToDictionary(p => p.m_slot);

        foreach (var data in aSkill.Select((p, i) => new { skill = p, slot = i + 1 }))
        {
            var mc = container.ContainsKey(data.slot) ? container[data.slot] : null;
            // Only entries flagged m_bNothingSkill are rewritten. Frames holding a real skill keep
            // whatever level and name text they already show.
            if (mc == null || !data.skill.m_bNothingSkill) { continue; }

            // The grayed "none" text goes to noTextDt when present, otherwise to the name field,
            // which is where setupSkill writes the plain version.
            TextControl.setText(
                mc.m_noSkillTextDt ?? mc.m_skillTextDt,
                _DISABLE_TAG + MessageManager.getInstance().getMessage(64 /* なし */));
        }
    }
}
