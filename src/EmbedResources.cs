/*
 * Tells whether a resource path is in the embedded list. The list is read lazily, on the first
 * exists call, from the "n" attribute of each element in the "embeds" text asset. Paths containing
 * ".swf" are rewritten to their embedded form before an upper-cased lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EmbedResources
{
    private static List<string> _aEmbed = null;

    public static bool exists(string target)
    {
        if (_aEmbed == null)
        {
            _initialize();
        }
        // The match is exact and case-sensitive, so only entries stored in upper case can match
        // the key.
        string embedSwfPath = (target.IndexOf(".swf")!=-1) ? convSwfPathToEmbedSwfPath(target) : target;
        int ret = _aEmbed.IndexOf(embedSwfPath.ToUpper());
        return (ret != -1) ? true : false;
    }

    private static void _initialize()
    {
        _aEmbed = new List<string>();
        TextAsset txt = Resources.Load("embeds") as TextAsset;
        // If the asset is missing the list stays empty and non-null, so exists returns false for
        // everything and loading is never tried again.
        if (txt == null) return;

        XMLParser xml = new XMLParser();
        XMLNode xmlNode = xml.Parse(txt.text);
        XMLNodeList nodeList = xmlNode.elements();
        foreach (XMLNode node in nodeList)
        {
            _aEmbed.Add(AScomp.toString(node.attribute("n")));
        }

    }

    /// <summary>
    /// Puts the full path, with slashes turned into underscores, in place of the file name:
    /// "Effect/SkillAreaEffect.swf" becomes "Effect/Effect_SkillAreaEffect.swf".
    /// </summary>
    private static string convSwfPathToEmbedSwfPath(string path)
    {
        string embedSwfPath = path.Replace("/", "_");
        string[] temp = path.Split("/"[0]);
        path = path.Replace(temp[temp.Length-1], embedSwfPath);
        return path;
    }
}
