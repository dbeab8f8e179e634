/*
 * Runs a list of animation tasks once per frame, giving sequential and parallel playback. Each
 * control call first starts the task at the head of the list and any task marked m_bParallel. It
 * then releases and drops tasks that report isEnd. Finally it calls control on every remaining
 * started task. Because a task that finishes during control is only removed on the next call, a
 * sequential task begins one call after its predecessor is dropped. forceEnd starts and force-ends
 * everything, but cleanup still happens in the following control call.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class AnimetionTaskManager
{
    public AnimetionTaskManager()
    {
    }

	public void release()
    {
        foreach (AnimetionTask task in _aTaskBase)
        {
            task.release();
        }
		_aTaskBase = new ArrayList();
	}

	public void add(AnimetionTask task)
    {
		_aTaskBase.Add(task);
	}
	public void remove(AnimetionTask task)
    {
		// Only the one position found is removed, so a task added twice keeps its other entry.
		int index = AScomp.indexOf(_aTaskBase, task);
		if (index != -1)
        {
			_aTaskBase.RemoveAt(index);
		}
	}

	public void control()
    {
		if (_bPause)
        {
			return;
		}

		for (int i = 0; i < _aTaskBase.Count; i++)
        {
			AnimetionTask task = (AnimetionTask)_aTaskBase[i];
			// A non-parallel task waits until it becomes index 0. For [A, B(parallel), C], A and B
			// start together, and C starts only once both are removed.
			if ((task.m_bParallel && task.isStarted() == false) || (i == 0 && task.isStarted() == false))
            {
				task.start();
			}
		}
		// Collects the tasks that have not ended; this list replaces _aTaskBase, so ended tasks
		// are released exactly once here.
		ArrayList aRemoveTask = new ArrayList();
		for (int i = 0; i < _aTaskBase.Count; i++)
        {
			AnimetionTask task = (AnimetionTask)_aTaskBase[i];
			if (task.isEnd())
            {
				task.release();
			}
            else
            {
				aRemoveTask.Add(task);
			}
		}
		_aTaskBase = aRemoveTask;
		for (int i = 0; i < _aTaskBase.Count; i++)
        {
			AnimetionTask task = (AnimetionTask)_aTaskBase[i];
			if (task.isStarted())
            {
				task.control();
			}
		}
	}


	public void forceEnd()
    {
		for (int i = 0; i < _aTaskBase.Count; i++)
        {
			AnimetionTask task = (AnimetionTask)_aTaskBase[i];
			// Unstarted tasks are started first, so every task sees start before forceEnd and
			// applies its initial side effects.
			if (task.isStarted() == false)
            {
				task.start();
			}
		}

        foreach (AnimetionTask task in _aTaskBase)
        {
            task.forceEnd();
        }
	}

    public bool isEnd()
    {
        // Returns false whenever a task is still running.
        bool result = true;
        // An empty list counts as ended.
        foreach (AnimetionTask task in _aTaskBase)
        {
            if (task.isEnd() == false)
            {
                return false;
            }
        }
        return result;
	}

	public void pause(bool bPause)
    {
		_bPause = bPause;
	}
	public bool isPause()
    {
		return _bPause;
	}

	private bool _bPause = false;
	private ArrayList _aTaskBase = new ArrayList();
};
