/*
 * Parses a text resource into MoveItemPoint records. A header line "FishPos = N" gives the count,
 * then each data line holds space-separated fields: index, name, start, end and direction vectors,
 * reborn time, speed, and four port vectors. mCurReadString holds what is left of the current
 * line, and each Read call takes one token from its front through ReadItem, so the calls must run
 * in column order. Load leaves mStringReader open until Close is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MoveItemPointReader
{
	protected System.IO.StringReader mStringReader = null;
	protected string mCurReadString = null;
	protected string mItemString = null;

	public virtual void Close()
	{
		if (mStringReader != null)
		{
			mStringReader.Close();
			mStringReader = null;
		}
	}
	public virtual MoveItemPoint[] Load(string path)
	{
		TextAsset textAsset = UnityEngine.Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (!textAsset)
		{
			Debug.Log("MoveItemPointReader: fail to get resource \"" + path + "\"");
			return null;
		}
		// create stream reader
		try
		{
			this.mStringReader = new System.IO.StringReader(textAsset.text);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
			return null;
		}
		string line = null;
		int fishPosCount = 0;
		int tempPos = int.MinValue;
		// get fish pos count
		while (this.mStringReader.Peek() != -1)
		{
			line = this.mStringReader.ReadLine();
			// A blank line before the header ends the search. The count then stays 0 and Load
			// returns null.
			if (string.Empty == line)
			{
				break;
			}
			if (line.StartsWith("FishPos"))
			{
				tempPos = line.IndexOf("=");
				if (-1 == tempPos)
				{
					continue;
				}
				line = line.Remove(0, tempPos + 1);
				// Convert.ToInt32 rejects surrounding whitespace, so "FishPos = 3" is trimmed first.
				line = line.Trim();
				fishPosCount = System.Convert.ToInt32(line, 10);
				break;
			}
		}
		// A missing header or a count of zero or less returns null.
		if (fishPosCount <= 0)
		{
			return null;
		}
		
		MoveItemPoint[] pointArray = new MoveItemPoint[fishPosCount];
		
		// get fish pos
		int idx = 0;
		// Data lines must appear in index order 0, 1, 2, and so on. A line whose index is not the
		// next one expected is skipped. Slots with no matching line stay null.
		while (this.mStringReader.Peek() != -1)
		{
			this.mCurReadString = this.mStringReader.ReadLine();
			if (string.Empty == this.mCurReadString)
			{
				continue;
			}
			// A missing or unparsable index reads as 0.
			int index = this.ReadInt();
			if (idx != index)
			{
				continue;
			}
			pointArray[idx] = new MoveItemPoint();
			pointArray[idx].mIndex = index;
			// These reads must follow the file's column order exactly, because each one consumes
			// the next token.
			pointArray[idx].mName = String.Copy(this.ReadString());
			pointArray[idx].mStartPos = this.ReadVector();
			pointArray[idx].mEndPos = this.ReadVector();
			pointArray[idx].mDirection = this.ReadVector();
			pointArray[idx].mReborn = this.ReadFloat();
			pointArray[idx].mSpeed = this.ReadFloat();
			pointArray[idx].mExitPortPos = this.ReadVector();
			pointArray[idx].mExitPortRot = this.ReadVector();
			pointArray[idx].mEntryPortPos = this.ReadVector();
			pointArray[idx].mEntryPortRot = this.ReadVector();
			idx += 1;
		}
		return pointArray;
	}
	protected virtual void ReadItem()
	{
		// Splits at the first space. "3 Fish {1,2,3}" yields item "3" and leaves "Fish {1,2,3}". A
		// leading space is consumed and gives an empty item, so a double space produces an empty
		// field.
		int tempPos = this.mCurReadString.IndexOf(" ");
		if ((-1) == tempPos)
		{
			this.mItemString = this.mCurReadString;
			this.mCurReadString = string.Empty;
		}
		else if (0 == tempPos)
		{
			this.mCurReadString = this.mCurReadString.Remove(0, 1);
			this.mItemString = string.Empty;
		}
		else
		{
			char[] buf = new char[tempPos];
			this.mCurReadString.CopyTo(0, buf, 0, tempPos);
			this.mItemString = new string(buf);
			this.mCurReadString = this.mCurReadString.Remove(0, tempPos + 1);
		}
	}
	protected virtual float ReadFloat()
	{
		this.ReadItem();
		if (this.mItemString.Length > 0)
		{
			float tempFloat;
			try
			{
				// The invariant culture makes "1.5" parse with a dot whatever the device locale
				// is.
				tempFloat = System.Convert.ToSingle(this.mItemString, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
				tempFloat = 0;
			}
			return tempFloat;
		}
		return 0;
	}
	protected virtual int ReadInt()
	{
		this.ReadItem();
		if (this.mItemString.Length > 0)
		{
			int tempInt;
			try
			{
				// An unparsable value is logged and returned as 0.
				tempInt = System.Convert.ToInt32(this.mItemString, 10);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
				tempInt = 0;
			}
			return tempInt;
		}
		return 0;
	}
	protected virtual string ReadString()
	{
		this.ReadItem();
		return this.mItemString;
	}
	protected virtual Vector3 ReadVector()
	{
		this.ReadItem();
		// An empty token gives the zero vector. Tokens end at spaces, so a vector must be written
		// without spaces, as in "{1,2,3}".
		if (this.mItemString.Length > 0)
		{
			Vector3 tempVec = Vector3.zero;
			// trim
			this.mItemString = this.mItemString.TrimStart(new char[] { '{' });
			this.mItemString = this.mItemString.TrimEnd(new char[] { '}' });
			// split floats
			string[] strArray = this.mItemString.Split(new char[] { ',' });
			// Anything other than exactly three comma-separated parts gives the zero vector.
			if (strArray.Length != 3)
			{
				return tempVec;
			}
			// convert floats
			try
			{
				tempVec.x = System.Convert.ToSingle(strArray[0], System.Globalization.CultureInfo.InvariantCulture);
				tempVec.y = System.Convert.ToSingle(strArray[1], System.Globalization.CultureInfo.InvariantCulture);
				tempVec.z = System.Convert.ToSingle(strArray[2], System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				// Components converted before a failure are kept. For example, "{1,x,3}" gives
				// (1,0,0).
				Debug.LogError(ex.Message);
			}
			return tempVec;
		}
		return Vector3.zero;
	}
	protected virtual int[] ReadIntArray()
	{
		// "{4,5}" gives [4,5]. If a conversion fails, the entries from that one on stay 0.
		ReadItem();
		// trim
		mItemString = mItemString.TrimStart(new Char[] { '{' });
		mItemString = mItemString.TrimEnd(new Char[] { '}' });
		// split ints
		int[] intArray = null;
		string[] stringArray = mItemString.Split(new Char[] { ',' });
		if (stringArray.Length <= 0)
		{
			return intArray;
		}
		// convet ints
		intArray = new int[stringArray.Length];
		try
		{
			for (int idx = 0; idx < stringArray.Length; idx++)
			{
				intArray[idx] = System.Convert.ToInt32(stringArray[idx], 10);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
		}
		return intArray;
	}
	public virtual void Main()
	{
	}
} // MoveItemPointReader
