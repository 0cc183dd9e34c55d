/*
 * Loads start points from a Resources text asset. Load scans for a "StartPointNum = N" line and
 * allocates N slots. It then reads each later line as a space-separated id, name, {x,y,z} point
 * and {x,y,z} normal. The tokenizer keeps the unread rest of the line in mCurReadString and the
 * current token in mItemString, and each Read call consumes one token. Load leaves the reader
 * open, and Close releases it.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class StartPointReader{

    protected StringReader mStringReader;
    protected string mCurReadString;
    protected string mItemString;
    public StartPointReader(){}
    
    public virtual void Close(){
        if(mStringReader != null){
            mStringReader.Close();
            mStringReader = null;
        }
    }

    public virtual StartPoint[] Load(string filePath){
        TextAsset textAsset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
        if( !textAsset ){
            Debug.LogError("StartPointReader: fail to get resource \""+filePath+"\"");            
            // Load returns null for a missing asset, for no count line, or for a count of 0 or
            // less.
            return null;
        }
        try{
            mStringReader = new StringReader(textAsset.text);
        }catch(System.Exception e){
            Debug.LogError(e.Message);
        }
        
        string readString = null;
        int spNum = 0;
        
        while(mStringReader.Peek() != -1){
            readString = mStringReader.ReadLine();
            if(readString == null){
                break;
            }
            if(readString.StartsWith("StartPointNum") == true){
                int equalCharIdx = readString.IndexOf('=');
                if(equalCharIdx == -1){
                    continue;
                }
                readString = readString.Remove(0, equalCharIdx + 1);
                readString = readString.Trim();
                // A count that is not a number throws here, and the exception leaves Load
                // uncaught.
                spNum = System.Convert.ToInt32(readString, 10);
                break;
            }
        }
        if(spNum <= 0)
            return null;
        
        StartPoint[] startPointAry = new StartPoint[spNum];
        int nCurSP = 0;
        
        int startPointID = 0;
        while(mStringReader.Peek() != -1){
            mCurReadString = mStringReader.ReadLine();
            if(mCurReadString == null){
                break;
            }
            startPointID = ReadInt();              // read id
            // Ids must appear in the order 0, 1, 2 and so on. A line whose id is not the next
            // expected index is skipped, as is any line past N, and slots never matched stay null.
            // Example: "0 Gate {1,0,2} {0,0,1}" fills slot 0 with point (1,0,2) and normal
            // (0,0,1).
            if(startPointID != nCurSP || nCurSP >= spNum){
                continue;
            }
            else{
                startPointAry[nCurSP] = new StartPoint();
                startPointAry[nCurSP].mID = startPointID;
                startPointAry[nCurSP].mName = string.Copy(ReadString());
                startPointAry[nCurSP].mPoint = ReadVector();
                startPointAry[nCurSP].mNormal = ReadVector();
                ++nCurSP;
            }            
        }
        return startPointAry;
    }

    protected virtual void ReadItem()
    {
        int spaceIdx = mCurReadString.IndexOf(' ');
        // With no space left, the whole remainder is the token and mCurReadString stays as it is.
        // A leading space is dropped and gives an empty token. Otherwise the token is the text
        // before the first space, so "1 A {0,0,0}" yields "1" and leaves "A {0,0,0}".
        if (spaceIdx == -1)
            mItemString = mCurReadString;
        else if (spaceIdx == 0)
        {
            mCurReadString = mCurReadString.Remove(0, 1);
            mItemString = string.Empty;
        }
        else
        {
            char[] itemChar = new char[spaceIdx];
            mCurReadString.CopyTo(0, itemChar, 0, spaceIdx);
            mItemString = new string(itemChar);
            mCurReadString = mCurReadString.Remove(0, spaceIdx + 1);
        }
    }

    protected virtual int ReadInt()
    {
        ReadItem();
        // An empty token (a blank line) reads as -1, no id.
        if (mItemString.Length <= 0)
            return -1;
        int nVal = 0;
        try
        {
            // A non-numeric token logs the error and yields 0.
            nVal = System.Convert.ToInt32(mItemString, 10);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
        return nVal;
    }

    protected virtual string ReadString()
    {
        ReadItem();
        return mItemString;
    }

    protected virtual Vector3 ReadVector()
    {
        ReadItem();
        Vector3 readValue = Vector3.zero;
        // A vector token cannot contain spaces, since ReadItem splits on them. Anything other than
        // three comma-separated parts gives a zero vector.
        mItemString = mItemString.TrimStart(new char[] { '{' });
        mItemString = mItemString.TrimEnd(new char[] { '}' });
        string[] subItemAry = mItemString.Split(new char[] { ',' });
        if (subItemAry.Length != 3)
            return readValue;
        try
        {
            // Invariant culture makes the dot the decimal separator. If a component fails to
            // parse, earlier components keep their values and the rest stay 0.
            readValue.x = System.Convert.ToSingle(subItemAry[0], System.Globalization.CultureInfo.InvariantCulture);
            readValue.y = System.Convert.ToSingle(subItemAry[1], System.Globalization.CultureInfo.InvariantCulture);
            readValue.z = System.Convert.ToSingle(subItemAry[2], System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
        return readValue;
    }

    /// <summary>
    /// Uses the same brace-and-comma format as ReadVector but accepts any length. A bad entry logs
    /// an error and leaves that entry and all later ones at 0.
    /// </summary>
    protected virtual int[] ReadIntArray()
    {
        ReadItem();
        mItemString = mItemString.TrimStart(new char[] { '{' });
        mItemString = mItemString.TrimEnd(new char[] { '}' });
        int[] nRetAry = null;
        string[] subIdAry = mItemString.Split(new char[] { ',' });
        if (subIdAry.Length <= 0)
            return nRetAry;
        nRetAry = new int[subIdAry.Length];
        try
        {
            for (int i = 0; i < subIdAry.Length; ++i)
                nRetAry[i] = System.Convert.ToInt32(subIdAry[i], 10);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
        return nRetAry;
    }

    public virtual void Main()
    {
    }
}
