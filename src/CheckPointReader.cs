/*
 * Parses a checkpoint text resource into an array of CheckPoint. Load scans for a "CheckPointNum =
 * N" header, allocates N slots, then reads one checkpoint per line. ReadItem cuts the next
 * space-separated item off mCurReadString into mItemString, and ReadInt, ReadString, ReadVector
 * and ReadIntArray each consume one item in a fixed order. Close releases the string reader once
 * loading is done.
 */
using UnityEngine;
using System;
using System.IO;

[System.SerializableAttribute]
public class CheckPointReader
{
    protected System.IO.StringReader mStringReader = null;

    protected string mCurReadString = null;

    protected string mItemString = null;

    public CheckPointReader()
    {
    }

    public virtual void Close()
    {
        if (this.mStringReader != null)
        {
            this.mStringReader.Close();
            this.mStringReader = null;
        }
    }

    public virtual CheckPoint[] Load(string filePath)
    {
        // The path is a Resources path without extension; a missing asset is logged and gives
        // null.
        TextAsset asset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
        if (!asset)
        {
            Debug.LogError("CheckPointReader: fail to get resource \"" + filePath + "\"");
            return null;
        }

        try
        {
            this.mStringReader = new StringReader(asset.text);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        string line = null;
        int cpNum = 0;
        int index = 0;
        while (this.mStringReader.Peek() != -1)
        {
            line = this.mStringReader.ReadLine();
            if (line == null)
                break;

            // Lines before the header are ignored; the number after '=' is the slot count, e.g.
            // "CheckPointNum = 12" gives 12 slots.
            if (line.StartsWith("CheckPointNum"))
            {
                index = line.IndexOf('=');
                if (index == -1)
                    continue;

                line = line.Remove(0, index + 1);
                line = line.Trim();
                cpNum = System.Convert.ToInt32(line, 10);
                break;
            }
        }

        // A missing header, or a count of zero or less, gives null.
        if (cpNum <= 0)
            return null;

        // Slots whose line never appears stay null, so callers can meet null entries.
        CheckPoint[] checkpoint = new CheckPoint[cpNum];

        int num = 0;
        while (this.mStringReader.Peek() != -1)
        {
            this.mCurReadString = this.mStringReader.ReadLine();
            if (this.mCurReadString == null)
                break;

            // A data line reads as id, name, point, normal, prev list and next list, e.g. "3 gate
            // {1.5,0,2} {0,0,1} {2} {4,5}".
            int id = this.ReadInt();
            // Lines are accepted only in strict id order 0,1,2,… up to the count. Any line whose id
            // is not the next expected one is skipped. Names must not contain spaces, because a
            // space ends each item.
            if (id != num || num >= cpNum)
                continue;

            checkpoint[num] = new CheckPoint();
            checkpoint[num].mID = id;
            checkpoint[num].mName = string.Copy(this.ReadString());
            checkpoint[num].mPoint = this.ReadVector();
            checkpoint[num].mNormal = this.ReadVector();
            checkpoint[num].mPrevPoint = this.ReadIntArray();
            checkpoint[num].mNextPoint = this.ReadIntArray();

            ++num;
        }

        return checkpoint;
    }

    /// <summary>
    /// With no space left, the whole remainder becomes the item and mCurReadString is left as it
    /// is. A leading space is dropped and gives an empty item, so a double space shifts every later
    /// field by one.
    /// </summary>
    protected virtual void ReadItem()
    {
        int spaceIndex = this.mCurReadString.IndexOf(' ');
        if (spaceIndex == -1)
        {
            this.mItemString = this.mCurReadString;
        }
        else if (spaceIndex == 0)
        {
            this.mCurReadString = this.mCurReadString.Remove(0, 1);
            this.mItemString = string.Empty;
        }
        else
        {
            char[] array = new char[spaceIndex];
            this.mCurReadString.CopyTo(0, array, 0, spaceIndex);
            this.mItemString = new string(array);
            this.mCurReadString = this.mCurReadString.Remove(0, spaceIndex + 1);
        }
    }

    protected virtual int ReadInt()
    {
        this.ReadItem();
        // An empty item (a blank line) reads as -1, no id. A parse failure is logged and reads as 0.
        if (this.mItemString.Length <= 0)
            return -1;

        int val;
        try
        {
            val = System.Convert.ToInt32(this.mItemString, 10);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            val = 0;
        }
        return val;
    }

    protected virtual string ReadString()
    {
        this.ReadItem();
        return this.mItemString;
    }

    protected virtual Vector3 ReadVector()
    {
        this.ReadItem();
        Vector3 origin = Vector3.zero;
        this.mItemString = this.mItemString.TrimStart("{"[0]);
        // Braces are trimmed before splitting. Anything other than exactly three parts gives the
        // zero vector, and a parse failure keeps the components already set, e.g. "{1,x,3}" gives
        // (1,0,0).
        this.mItemString = this.mItemString.TrimEnd("}"[0]);
        string[] rst = this.mItemString.Split(",".ToCharArray());
        if (rst.Length != 3)
            return origin;

        try
        {
            origin.x = System.Convert.ToSingle(rst[0], System.Globalization.CultureInfo.InvariantCulture);
            origin.y = System.Convert.ToSingle(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            origin.z = System.Convert.ToSingle(rst[2], System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return origin;
    }

    protected virtual int[] ReadIntArray()
    {
        this.ReadItem();
        this.mItemString = this.mItemString.TrimStart("{"[0]);
        this.mItemString = this.mItemString.TrimEnd("}"[0]);
        int[] arr = new int[0];
        // For example "{4,5}" gives [4,5]; a parse failure is logged and leaves the remaining
        // entries at 0.
        string[] strArr = this.mItemString.Split(",".ToCharArray());
        // An empty list "{}" gives an empty array, no link.
        if (strArr.Length <= 0 || this.mItemString.Length <= 0)
            return arr;

        arr = new int[strArr.Length];
        try
        {
            for (int i = 0; i < strArr.Length; ++i)
                arr[i] = System.Convert.ToInt32(strArr[i], 10);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return arr;
    }
}
