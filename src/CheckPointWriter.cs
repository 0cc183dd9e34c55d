/*
 * Serialises a CheckPoint array into the text layout CheckPointReader parses: a "CheckPointNum =
 * N" header followed by one space-separated line per checkpoint. Write builds the whole text in a
 * StringWriter, hands it to the StreamWriter in one call, and then closes both. The Write* helpers
 * only append to the StringWriter, so they work only while Write holds it open.
 */
using UnityEngine;
using System;
using System.IO;

[System.SerializableAttribute]
public class CheckPointWriter
{
    private System.IO.StreamWriter mStreamWriter = null;

    private System.IO.StringWriter mStringWriter = null;

    public CheckPointWriter()
    {
    }

    public virtual void Close()
    {
        if (this.mStringWriter != null)
        {
            this.mStringWriter.Close();
            this.mStringWriter = null;
        }
        if (this.mStreamWriter != null)
        {
            this.mStreamWriter.Close();
            this.mStreamWriter = null;
        }
    }

    public virtual bool Write(string filePath, CheckPoint[] checkpoint)
    {
        // Releases writers left from an earlier call before the file is opened; opening creates or
        // overwrites the file.
        this.Close();

        try
        {
            this.mStreamWriter = new StreamWriter(filePath);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        // A failed StreamWriter construction is logged by the catch above and detected here.
        if (this.mStreamWriter == null)
        {
            Debug.LogError("CheckPointWriter: fail to write file " + filePath);
            return false;
        }

        try
        {
            this.mStringWriter = new StringWriter();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }

        // For two checkpoints this gives "CheckPointNum = 2", followed by lines starting "0 " and
        // "1 ".
        this.WriteString("CheckPointNum = ");
        this.WriteInt(checkpoint.Length);
        this.WriteEndLine();
        for (int i = 0; i < checkpoint.Length; ++i)
        {
            // Writes the array index, not mID, so the ids in the output always run 0,1,2,… as the
            // reader requires. The name is written as is, so a name with spaces splits into extra
            // items when read back.
            this.WriteInt(i);
            this.WriteSpace();
            this.WriteString(checkpoint[i].mName);
            this.WriteSpace();
            this.WriteVector(checkpoint[i].mPoint);
            this.WriteSpace();
            this.WriteVector(checkpoint[i].mNormal);
            this.WriteSpace();
            this.WriteIntArray(checkpoint[i].mPrevPoint);
            this.WriteSpace();
            this.WriteIntArray(checkpoint[i].mNextPoint);
            this.WriteEndLine();
        }
        // Nothing reaches the file before this call; up to here all text lives in the
        // StringWriter.
        this.mStreamWriter.Write(this.mStringWriter.ToString());
        this.Close();

        return true;
    }

    private void WriteEndLine()
    {
        this.mStringWriter.Write("\n");
    }

    private void WriteSpace()
    {
        this.WriteString(" ");
    }

    private void WriteInt(int val)
    {
        string str;
        try
        {
            str = System.Convert.ToString(val);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            str = "0";
        }
        this.mStringWriter.Write(str);
    }

    private void WriteFloat(float val)
    {
        string str;
        try
        {
            // A point decimal in any culture, as CheckPointReader reads it.
            str = System.Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            str = "0.0";
        }
        this.mStringWriter.Write(str);
    }

    private void WriteString(string str)
    {
        this.mStringWriter.Write(str);
    }

    /// <summary>
    /// Output looks like "{1.5,0,2}" with no spaces, so the reader sees it as a single item.
    /// </summary>
    private void WriteVector(Vector3 vec)
    {
        this.WriteString("{");
        WriteFloat(vec.x);
        this.WriteString(",");
        WriteFloat(vec.y);
        this.WriteString(",");
        WriteFloat(vec.z);
        this.WriteString("}");
    }

    /// <summary>
    /// An empty array is written as "{}", which the reader reads back as an empty array.
    /// </summary>
    private void WriteIntArray(int[] arr)
    {
        this.WriteString("{");
        for (int i = 0; i < arr.Length; ++i)
        {
            if (i != 0)
                WriteString(",");
            WriteInt(arr[i]);
        }
        this.WriteString("}");
    }
}
