/*
 * Builds the expedition base clip with either the start tram or the end tram, adds the entrance
 * floor and front art, and reports the clip's animation state by tracking its current label. The
 * constructor starts the in label; callers then run control every frame so _label follows the
 * clip, and read m_bStay, m_bHideUI, m_bCloseing and m_bEnd from it. setNextUI and close only
 * start playback of a label, so the state properties change after a later control call sees the
 * clip on that label. Members that touch _mc must not be used after release.
 */
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.animation;

// ExpeditionMainField
public class ExpeditionMainField
{
#region member
/// <summary>
/// Chooses which tram clip is masked and shown; any value other than TYPE_START shows the end tram.
/// </summary>
public const int       TYPE_START    = 1;
public const int       TYPE_END      = 2;
private const string    _LABEL_STOP       = "stop";
private const string    _LABEL_IN         = "in";
private const string    _LABEL_STAY       = "stay";
private const string    _LABEL_NEXT       = "next";
private const string     _LABEL_STAY_NEXT = "stay_next";
private const string    _LABEL_OUT        = "out";
private const string    _LABEL_END        = "end";

    private MovieClip           _mc;
    private MovieClip           _mcEntranceFloor;
    private MovieClip           _mcEntranceFront;
    /// <summary>
    /// Empty until the first control call, so all four state flags read false right after
    /// construction.
    /// </summary>
    private string              _label;
#endregion

    //-------------------------------------------------
    public bool m_bCloseing {
        get {
            return _label == _LABEL_OUT;
        }
    }

    public bool m_bEnd {
        get {
            return _label == _LABEL_END;
        }
    }

    public bool m_bHideUI {
        get {
            return _label == _LABEL_STAY_NEXT;
        }
    }

    public bool m_bStay {
        get {
            return _label == _LABEL_STAY;
        }
    }

    public MovieClip m_mcBase {
        get {
            return _mc;
        }
    }

    public MovieClip m_mcStart {
        get {
            return _mc.getChildByName("tramStartMc") as MovieClip;
        }
    }

    public MovieClip m_mcEnd {
        get {
            return _mc.getChildByName("tramEndMc") as MovieClip;
        }
    }

    //-------------------------------------------------
    public ExpeditionMainField(DisplayObjectContainer parent, ExpeditionInfoParam expeditionInfo, int type) {
        _label = string.Empty;

        _mc = ResourceManager.getInstance().createResource("BaseMc", "Expedition/UI_Expedition.swf");
        parent.addChild(_mc);

        _mc.getChildByName("gaugeNull").setMask(_mc.getChildByName("maskMc"));
        _mc.getChildByName("floorNull").setMask(_mc.getChildByName("maskMc"));

        // Only the shown tram is masked; the other is hidden rather than removed, and m_mcStart
        // and m_mcEnd still return both.
        if (type == TYPE_START) {
            _mc.getChildByName("tramStartMc").setMask(_mc.getChildByName("maskMc"));
            _mc.getChildByName("tramEndMc").visible = false;
        } else {
            _mc.getChildByName("tramStartMc").visible = false;
            _mc.getChildByName("tramEndMc").setMask(_mc.getChildByName("maskMc"));
        }

        // Example: prefix "entranceNormal" gives the linkage names entranceNormalFloorMc and
        // entranceNormalFrontMc in Entrance.swf.
        string monsterName = expeditionInfo.m_entranceImageInstancePrefix + "FloorMc";
        string instanceName = expeditionInfo.m_entranceImageInstancePrefix + "FrontMc";

        _mcEntranceFloor = ResourceManager.getInstance().createResource(monsterName, "Expedition/Entrance.swf");
        _mcEntranceFront = ResourceManager.getInstance().createResource(instanceName, "Expedition/Entrance.swf");

        _mc.getChildByName("floorNull").setMask(_mc.getChildByName("maskMc"));
        _mc.getChildByName("frontNull").setMask(_mc.getChildByName("maskMc"));

        (_mc.getChildByName("floorNull") as DisplayObjectContainer).addChild(_mcEntranceFloor);
        (_mc.getChildByName("frontNull") as DisplayObjectContainer).addChild(_mcEntranceFront);

        _setLabel(_LABEL_IN);
    }

    //-------------------------------------------------
    public void release() {
        // The entrance clips are detached from their containers inside the base clip before the
        // base clip itself is removed.
        if (_mcEntranceFloor != null && _mcEntranceFloor.parent != null) {
            _mcEntranceFloor.parent.removeChild(_mcEntranceFloor);
        }
        _mcEntranceFloor = null;

        if (_mcEntranceFront != null && _mcEntranceFront.parent != null) {
            _mcEntranceFront.parent.removeChild(_mcEntranceFront);
        }
        _mcEntranceFront = null;

        if (_mc != null && _mc.parent != null) {
            _mc.parent.removeChild(_mc);
        }
        _mc = null;
    }

    /// <summary>
    /// Only starts playback; _label is updated from the clip's current label in control.
    /// </summary>
    private void _setLabel(string label) {
        _mc.gotoAndPlay(label);
    }

    public void control() {
        // _label only changes here, by copying whatever label the clip is on, so state flags lag a
        // label change by up to one control call.
        if (_label != _mc.currentLabel) {
            string label = _mc.currentLabel;

            _label = label;
        }

    }

    /// <summary>
    /// From the stay_next state the field jumps straight to end instead of playing the out
    /// animation.
    /// </summary>
    public void close() {
        // Decided from the last label seen by control, not from the clip's live label.
        if (_label != _LABEL_STAY_NEXT) {
            _setLabel(_LABEL_OUT);
        } else {
            _setLabel(_LABEL_END);
        }
    }

    /// <summary>
    /// m_bHideUI becomes true only once control sees the clip on stay_next.
    /// </summary>
    public void setNextUI() {
        _setLabel(_LABEL_NEXT);
    }
}
