/// <summary>
/// Provides a composable animation task: each static factory builds one concrete task subclass and
/// copies its bParallel argument into m_bParallel, while the base methods pass start, control,
/// forceEnd and release down to the tasks added with addChild. A task counts as ended only after
/// its own start has run and every child reports ended. Release empties the child list and drops
/// the target clip.
/// </summary>
public class AnimetionTask {
	protected pumpkin.display.MovieClip _targetMc;
	protected bool _bStarted;
	protected bool _bParallel;
	protected System.Collections.ArrayList _aChild = new System.Collections.ArrayList();
	public AnimetionTask(pumpkin.display.MovieClip targetMc) {
		_targetMc = targetMc;
	}
	public static AnimetionTask generateFineAnim(SynthesizeIcon targetIcon, bool bParallel) {
		AnimetionTask task = new TaskFineAnim(targetIcon);
		task.m_bParallel = bParallel;
		return task;
	}
	public static AnimetionTask generatePlayLabel(pumpkin.display.MovieClip target, string label, bool bParallel) {
		AnimetionTask task = new TaskPlayLabel(target, label);
		task.m_bParallel = bParallel;
		return task;
	}
	public static AnimetionTask generateLabelWait(pumpkin.display.MovieClip target, string label, bool bParallel) {
		AnimetionTask task = new TaskLabelWait(target, label);
		task.m_bParallel = bParallel;
		return task;
	}
	public static AnimetionTask generateChangeVisible(pumpkin.display.MovieClip target, bool bVisible, bool bParallel) {
		AnimetionTask task = new TaskChangeVisible(target, bVisible);
		task.m_bParallel = bParallel;
		return task;
	}
	public static AnimetionTask generateDispatchEvent(ZnCallback.DefaultCallback callback, bool bParallel) {
		AnimetionTask task = new TaskDispatchEvent(callback);
		task.m_bParallel = bParallel;
		return task;
	}
    public static AnimetionTask generateChangeFilterColorAnim(pumpkin.display.MovieClip targetMc, int filterIndex, int toColor, bool bParallel) {
        AnimetionTask task = new TaskChangeFilterColor(targetMc, filterIndex, toColor);
        task.m_bParallel = bParallel;
        return task;
    }
    public static AnimetionTask generateBlankAnim(bool bParallel) {
        // Builds the same task as generateFrameWait(0, bParallel).
        AnimetionTask task = new TaskFrameWait(0);
        task.m_bParallel = bParallel;
        return task;
    }
    public static AnimetionTask generateFrameWait(int frame, bool bParallel) {
        AnimetionTask task = new TaskFrameWait(frame);
        task.m_bParallel = bParallel;
        return task;
    }
    public static AnimetionTask generateIntTextAnim(pumpkin.text.TextField fextField, string format, int begin, int end, int frame, bool playSe, bool bParallel) {
        AnimetionTask task = new TaskIntTextAnim(fextField, format, begin, end, frame, playSe);
        task.m_bParallel = bParallel;
        return task;
    }
    public static AnimetionTask generateFloatTextAnim(pumpkin.text.TextField fextField, string format, float begin, float end, int frame, bool playSe, bool bParallel) {
        AnimetionTask task = new TaskFloatTextAnim(fextField, format, begin, end, frame, playSe);
        task.m_bParallel = bParallel;
        return task;
    } 
    /// <summary>
    /// Children are released before the list is swapped for an empty one, so after release the base
    /// start, control and forceEnd reach no child.
    /// </summary>
    public virtual void release() {
        foreach(AnimetionTask child in _aChild) {
            child.release();
	    }
	    _aChild = new System.Collections.ArrayList();
	    _targetMc = null;
	}
	public virtual void start() {
	    _bStarted = true;
        foreach(AnimetionTask child in _aChild) {
            child.start();
	    }
	}
	public virtual void control() {
        foreach(AnimetionTask child in _aChild) {
            child.control();
	    }
	}
    public virtual bool isStarted() {
        return _bStarted;
    }
    /// <summary>
    /// With no children this is true as soon as start has run. Example: a started task whose child
    /// A has ended and child B has not returns false.
    /// </summary>
    public virtual bool isEnd() {
        foreach(AnimetionTask child in _aChild) {
            if(!child.isEnd()) {
	            return false;
	        }
	    }
	    return _bStarted;
	}
    public virtual void addChild(AnimetionTask task) {
        _aChild.Add(task);
    }
    public virtual void forceEnd() {
        foreach(AnimetionTask child in _aChild) {
            child.forceEnd();
        }
    }
    /// <summary>
    /// No method here reads the flag; each factory sets it from its bParallel argument.
    /// </summary>
    public bool m_bParallel {
        get {
            return _bParallel;
        }
        set {
            _bParallel = value;
        }
    }
}
