/*
 * Saves and restores multiplayer battle resume data in a per-user temporary file. initalize must
 * run first; it names the file from an MD5 hash of the profile user name plus a fixed suffix. load
 * then reads the file into a Hashtable, or wipes everything when the profile's resume type is 0.
 * resumeCurrent turns that table into a resume container and reads the stored version key. save
 * writes a fresh version entry followed by each given object's data, each stored under its key's
 * string.
 */
using System.Collections;
using UnityEngine;

public class MultiBattleDataSaver
{
    public bool m_bVersionUpdated
    {
        get
        {
            // After clear this is false. After resumeCurrent on data with no version entry, the
            // error key is empty, so this becomes true.
            return this._versionKey.m_key != "2.1.0";
        }
    }

    public MultiBattleResumeDataContainer m_resumeData { get; private set; }

    public bool isExistResumeData()
    {
        return ProfileSystem.getInstance().m_resumeType == 17;
    }

    public void initalize()
    {
        MD5 md = new MD5();
        this._filer = new TemporaryFile(md.hash(ProfileSystem.m_profileUser.m_name + "MultiBattleData") + ".dmp", false);
    }

    public void load()
    {
        // With resume type 0, the file and all loaded state are wiped rather than read.
        if (ProfileSystem.getInstance().m_resumeType != 0)
        {
            this._loadData = this._filer.load();
        }
        else
        {
            this.clear();
        }
    }

    public void clear()
    {
        if (this._filer != null)
        {
            this._filer.clear();
        }
        this._versionKey = new MultiBattleDataSaver.VersionKey();
        this._loadData = new Hashtable();
        this.m_resumeData = null;
    }

    public void save(params IMultiBattleResumeData[] aData)
    {
        Hashtable hashtable = new Hashtable();
        MultiBattleDataSaver.VersionKey versionKey = new MultiBattleDataSaver.VersionKey();
        hashtable[versionKey.m_resumeDatakey.toStringEx()] = versionKey.convertToResumeData();
        foreach (IMultiBattleResumeData multiBattleResumeData in aData)
        {
            // All entries share one table, so two objects whose keys map to the same string leave
            // only the later one.
            hashtable[multiBattleResumeData.m_resumeDatakey.toStringEx()] = multiBattleResumeData.convertToResumeData();
        }
        this._filer.save(hashtable);
    }

    public void resumeCurrent()
    {
        // Call after load or clear. A missing or null version entry gives the empty error key
        // rather than the current one.
        if (this._loadData.ContainsKey(MultiBattleResumeDataKey.VERSION_KEY.toStringEx()) && this._loadData[MultiBattleResumeDataKey.VERSION_KEY.toStringEx()] != null)
        {
            this._versionKey.convert(this._loadData[MultiBattleResumeDataKey.VERSION_KEY.toStringEx()] as Hashtable);
        }
        else
        {
            this._versionKey = MultiBattleDataSaver.VersionKey.createErrorKey();
        }
        this.m_resumeData = new MultiBattleResumeDataContainer();
        this.m_resumeData.convert(this._loadData);
    }

    private TemporaryFile _filer;

    private const string _SUFFIX = "MultiBattleData";

    private Hashtable _loadData;

    private MultiBattleDataSaver.VersionKey _versionKey = new MultiBattleDataSaver.VersionKey();

    private class VersionKey : IMultiBattleResumeData
    {
        public static MultiBattleDataSaver.VersionKey createErrorKey()
        {
            return new MultiBattleDataSaver.VersionKey
            {
                m_key = string.Empty
            };
        }

        public MultiBattleResumeDataKey m_resumeDatakey
        {
            get
            {
                return MultiBattleResumeDataKey.VERSION_KEY;
            }
        }

        public Hashtable convertToResumeData()
        {
            Hashtable hashtable = new Hashtable();
            hashtable["key"] = "2.1.0";
            return hashtable;
        }

        public void convert(Hashtable data)
        {
            if (data.ContainsKey("key") && data["key"] != null)
            {
                this.m_key = AScomp.toString(data["key"]);
            }
            else
            {
                this.m_key = string.Empty;
            }
        }

        public const string CURRENT_KEY = "2.1.0";

        public string m_key = "2.1.0";
    }
}
