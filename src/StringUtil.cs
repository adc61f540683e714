/*
 * String helpers for truncation with a suffix, joining with a separator, key/value list
 * conversion, counting ASCII against other characters, and splitting text around simple markup
 * tags. GetSubStringWithHtmlFormatTag drives the tag parsing. From a cursor it calls
 * GetHtmlFormatTag to read the next tag name, then GetSubStringBetweenHtmlFormatTag to find that
 * tag's closing form. It emits a plain-text segment for each gap and one segment per tagged span,
 * so the segments in order cover the source from start to end.
 */
using System;
using System.Collections.Generic;

public class StringUtil
{
    #region HtmlFormatTagInfo
    /// <summary>
    /// Describes one segment. For plain text, tag is null, both start indices equal the segment's
    /// first index and both end indices equal its last index.
    /// </summary>
    public class HtmlFormatTagInfo
    {
        //e.g. <B>abcd</B>
        //tag=B
        //contextBetweenTag=abcd
        //contextAll=<B>abcd</B>
        //tagStartFlagIndex=<B>开始的位置
        //tagEndStartFlagIndex=</B>开始的位置
        //tagEndEndFlagIndex=</B>结束的位置
        public string tag;
        public string contextBetweenTag;
        public string contextAll;
        /// <summary>
        /// The '&lt;' of the opening tag; tagStartEndFlagIndex is that tag's '&gt;',
        /// tagEndStartFlagIndex the '&lt;' of the closing tag and tagEndEndFlagIndex the closing
        /// tag's '&gt;'.
        /// </summary>
        public int tagStartStartFlagIndex;
        public int tagStartEndFlagIndex;
        public int tagEndStartFlagIndex;
        public int tagEndEndFlagIndex;
    }
    #endregion

    #region StringUtil.CutOff
    public static string CutOff(string source, int lenReserve, string suffix = "...")
    {
        // Strings within the limit come back unchanged. Longer ones keep lenReserve minus the
        // suffix length characters: a 10-character source with lenReserve 6 and suffix "..."
        // becomes its first 3 characters plus "...". A lenReserve shorter than the suffix gives
        // Substring a negative length, which throws.
        if (source.Length <= lenReserve)
        {
            return source;
        }
        int subLen = lenReserve - suffix.Length;
        string str = source.Substring(0, subLen);
        str += suffix;
        return str;
    }
    #endregion

    #region StringUtil.Concat
    public static string Concat(string targetString, string appendString, string splitString)
    {
        // A null or empty target yields appendString alone, with no leading separator.
        if (string.IsNullOrEmpty(targetString))
        {
            return appendString;
        }
        else
        {
            return targetString + splitString + appendString;
        }
    }
    #endregion

    #region key value list
    //1 1对多会有多个相同的key
    //2 Dictionary不保留添加时的顺序，List按照添加时的顺序存储，可以根据index访问
    public static Dictionary<string, string> ConvertToDict(List<NetMessageCommon.StringStringKeyValue> stringStringKeyValueList)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach(var item in stringStringKeyValueList)
        {
            // Add throws ArgumentException on a repeated key, so the list must hold distinct keys.
            dict.Add(item.key, item.value);
        }
        return dict;
    }

    public static List<NetMessageCommon.StringStringKeyValue> ConvertToStringStringKeyValueList(string[] strKeyList, string[] strValueList)
    {
        List<NetMessageCommon.StringStringKeyValue> netList = new List<NetMessageCommon.StringStringKeyValue>();
        // Pairs entries by index over the key array; the value array must be at least as long, and
        // extra values are ignored.
        for(int index=0;index< strKeyList.Length;index++)
        {
            NetMessageCommon.StringStringKeyValue kv = new NetMessageCommon.StringStringKeyValue();
            kv.key = strKeyList[index];
            kv.value = strValueList[index];
            netList.Add(kv);
        }
        return netList;
    }
    #endregion

    #region Assmble
    public static string AssmbleCommaSplitString(params string[] ss)
    {
        string assembleString = "";
        foreach(string item in ss)
        {
            assembleString += item;
            assembleString += ",";
        }
        if (assembleString.Length > 0)
        {
            // Drops the trailing comma: ("a", "b") builds "a,b," and returns "a,b", and no
            // arguments return an empty string.
            assembleString = assembleString.Remove(assembleString.Length - 1);
        }
        return assembleString;
    }
    #endregion

    #region string length
    public static int GetAsciiLetterCount(string s)
    {
        int subLetterCount = 0;
        foreach (char item in s)
        {
            // Counts UTF-16 code units from 0 to 127; a character outside the Basic Multilingual
            // Plane counts as two other letters.
            if(item>=0&& item<=127)
            {
                subLetterCount++;
            }
        }
        return subLetterCount;
    }
    public static int GetOtherLetterCount(string s)
    {
        return s.Length- GetAsciiLetterCount(s);
    }
    #endregion

    #region GetSubStringWithHtmlFormatTag
    public static bool GetHtmlFormatTag(string source, int startIndex, out string htmlFormatTag)
    {
        //<B>abcd</B>
        //开式下标标志<
        //后式下标标志>
        //分隔符=

        //=A,Value
        htmlFormatTag = null;

        string startFlag = @"<";
        string endFlag = @">";
        string splitFlag = @"=";

        // Reads the tag name after the next '<' from startIndex, up to '=' or '>' whichever comes
        // first, so "<color=red>" yields "color" and "<B>" yields "B". With no '<' it returns
        // false, and a '<' without a later '>' throws.
        int tagStartStartFlagIndex = source.IndexOf(startFlag, startIndex);
        if (tagStartStartFlagIndex == -1)
        {
            return false;
        }
        int tagStartEndFlagIndex = source.IndexOf(endFlag, tagStartStartFlagIndex);
        if (tagStartEndFlagIndex == -1)
        {
            throw new System.Exception("source = " + source + " startIndex = " + startIndex);
        }
        int splitFlagIndex = source.IndexOf(splitFlag, tagStartStartFlagIndex);
        int indexToCorp = tagStartEndFlagIndex;
        if (splitFlagIndex != -1)
        {
            if (splitFlagIndex < tagStartEndFlagIndex)
            {
                indexToCorp = splitFlagIndex;
            }
        }

        htmlFormatTag = source.Substring(tagStartStartFlagIndex + 1, indexToCorp- tagStartStartFlagIndex-1);

        return true;
    }

    public static List<HtmlFormatTagInfo> GetSubStringWithHtmlFormatTag(string source)
    {
        List<HtmlFormatTagInfo> tagInfoList = new List<HtmlFormatTagInfo>();


        for (int index = 0; ;)
        {
            if (index > source.Length - 1)
            {
                break;
            }
            string tag;
            HtmlFormatTagInfo info;
            // Trace for "x<B>ab</B>y": tag B spans indices 1 to 9, so a plain segment "x" (0 to 0)
            // is added, then the B segment with contextBetweenTag "ab". The cursor then moves to
            // 10, no '<' is found, and the plain remainder "y" ends the list.
            if (GetHtmlFormatTag(source, index, out tag) && GetSubStringBetweenHtmlFormatTag(source, index, tag, out info))
            {
                if(index<info.tagStartStartFlagIndex)
                {
                    /*************************/
                    //除了HTML格式外的部分
                    HtmlFormatTagInfo outterInfo = new HtmlFormatTagInfo();
                    outterInfo.tag = null;
                    outterInfo.contextAll = source.Substring(index, info.tagStartStartFlagIndex - index);
                    outterInfo.contextBetweenTag = outterInfo.contextAll;
                    outterInfo.tagStartStartFlagIndex = index;
                    outterInfo.tagStartEndFlagIndex = outterInfo.tagStartStartFlagIndex;
                    outterInfo.tagEndStartFlagIndex = info.tagStartStartFlagIndex - 1;
                    outterInfo.tagEndEndFlagIndex = outterInfo.tagEndStartFlagIndex;
                    tagInfoList.Add(outterInfo);
                    /*************************/
                }

                tagInfoList.Add(info);

                index = info.tagEndEndFlagIndex + 1;
            }
            else
            {
                // When the tag name or its closing tag is not found, everything from the cursor
                // on, including any later tags, becomes one final plain segment.
                if (index <= source.Length - 1)
                {
                    /*************************/
                    //除了HTML格式外的部分
                    HtmlFormatTagInfo outterInfo = new HtmlFormatTagInfo();
                    outterInfo.tag = null;
                    outterInfo.contextAll = source.Substring(index, source.Length - index);
                    outterInfo.contextBetweenTag = outterInfo.contextAll;
                    outterInfo.tagStartStartFlagIndex = index;
                    outterInfo.tagStartEndFlagIndex = outterInfo.tagStartStartFlagIndex;
                    outterInfo.tagEndStartFlagIndex = source.Length - 1;
                    outterInfo.tagEndEndFlagIndex = outterInfo.tagEndStartFlagIndex;
                    tagInfoList.Add(outterInfo);
                    /*************************/
                }
                break;
            }
        }
        return tagInfoList;
    }

    public static bool GetSubStringBetweenHtmlFormatTag(string source, int startIndex, string htmlFormatTag, out HtmlFormatTagInfo info)
    {
        //<B>abcd</B>
        //开式下标标志<
        //后式下标标志>
        //<B开式下标标志</式下标标志>

        //在source这个字符串中，从startIndex开始找到startFlag这个标志，再往后找到endFlag这个标志
        //所截取的子字符串长度不包含startFlag和endFlag两个标志

        info = new HtmlFormatTagInfo();

        string startFlag = @"<";
        string endFlag = @">";
        string startEndFlag = @"</" + htmlFormatTag + @">";
        string endEndFlag = @">";

        info.tagStartStartFlagIndex = source.IndexOf(startFlag, startIndex);
        info.tagStartEndFlagIndex = source.IndexOf(endFlag, info.tagStartStartFlagIndex);
        // Searches for the first literal closing tag after the opening '>', so nested tags of the
        // same name end at the inner closing tag. A missing closing tag returns false with info
        // partly filled.
        info.tagEndStartFlagIndex = source.IndexOf(startEndFlag, info.tagStartEndFlagIndex);
        if (info.tagEndStartFlagIndex == -1)
        {
            return false;
        }
        info.tagEndEndFlagIndex = source.IndexOf(endEndFlag, info.tagEndStartFlagIndex);

        info.tag = htmlFormatTag;
        info.contextAll = source.Substring(info.tagStartStartFlagIndex, info.tagEndEndFlagIndex - info.tagStartStartFlagIndex + 1);
        info.contextBetweenTag = source.Substring(info.tagStartEndFlagIndex + 1, info.tagEndStartFlagIndex - info.tagStartEndFlagIndex - 1);

        return true;
    }
    #endregion
}
