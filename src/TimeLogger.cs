/*
 * Collects stopwatch timing text in a singleton list and writes it out. Each TimeLog registers
 * itself with the singleton when it is constructed and then starts its stopwatch. lap and stop
 * append the milliseconds elapsed since construction, not since the previous lap, to its text.
 * output() joins the text of every registered item, writes it to the given writer, and logs each
 * line to the Unity console with a "TimeLogger:" prefix.
 */
using System.Diagnostics;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class TimeLogger
{
    public interface ILogItem
    {
        string text { get; }
    }

    public class TimeLog : ILogItem
    {
        Stopwatch _stopwatch;
        StringBuilder _sb = new StringBuilder();
        public TimeLog(string title)
        {
            TimeLogger.instance.add(this);
            _stopwatch = Stopwatch.StartNew();
            if (!string.IsNullOrEmpty(title))
            {
                _sb.Append(title + "\n");
            }
        }

        public void stop(string title)
        {
            if (!string.IsNullOrEmpty(title))
            {
                _sb.Append(title);
            }

            // Elapsed time is only read here and the stopwatch keeps running, so a later lap still
            // counts from construction.
            _sb.Append(string.Format(" Total {0}milisec", _stopwatch.ElapsedMilliseconds));
            _sb.Append("\n");
        }

        public void lap(string title)
        {
            if (!string.IsNullOrEmpty(title))
            {
                _sb.Append(title);
            }

            _sb.Append(string.Format(" Lap {0}milisec", _stopwatch.ElapsedMilliseconds));
            _sb.Append("\n");
        }

        public string text
        {
            get
            {
                return _sb.ToString();
            }
        }
    }

    static TimeLogger _instance = new TimeLogger();
    List<ILogItem> _logs = new List<ILogItem>();
    TimeLogger() { }

    public static TimeLogger instance
    {
        get { return _instance; }
    }

    public void add(ILogItem log)
    {
        // Duplicates are ignored, so an item can appear only once in the output.
        if (_logs.Contains(log) == false)
        {
            _logs.Add(log);
        }
    }

    public void remove(ILogItem log)
    {
        if (_logs.Contains(log))
        {
            _logs.Remove(log);
        }
    }

    public void clear()
    {
        _logs.Clear();
    }

    public void output(TextWriter tw)
    {
        var sb = new StringBuilder();
        _logs.ForEach(a =>
        {
            sb.Append(a.text);
            sb.Append("\n");
        });
        tw.Write(sb.ToString());

        // Each item's text ends with "\n" and another "\n" is added after it, so the split
        // produces empty entries, and these are logged as prefix-only lines.
        var contents = sb.ToString().Split('\n');
        foreach (var content in contents)
        {
            Debug.Log("TimeLogger:" + content);
        }
    }
}
