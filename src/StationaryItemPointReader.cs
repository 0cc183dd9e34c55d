/*
 * Parses a text resource into StationaryItemPoint records. A header line "BombPos = N" gives the
 * count, then each data line holds index, name, position vector, reborn time, extra int and
 * rotation vector. It uses the same token scheme as MoveItemPointReader: mCurReadString is
 * consumed one space-separated token per Read call. Load leaves the string reader open until
 * Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class StationaryItemPointReader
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
	public virtual StationaryItemPoint[] Load(string path)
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
		int pointCount = 0;
		int tempPos = int.MinValue;
		// get bomb pos count
		while (this.mStringReader.Peek() != -1)
		{
			line = this.mStringReader.ReadLine();
			// Unlike the moving reader, this search stops only at the end of the text, so blank
			// lines before the header are passed over.
			if (null == line)
			{
				break;
			}
			if (line.StartsWith("BombPos"))
			{
				tempPos = line.IndexOf("=");
				if (-1 == tempPos)
				{
					continue;
				}
				line = line.Remove(0, tempPos + 1);
				// As in the moving reader, the spaces are trimmed before Convert.
				line = line.Trim();
				pointCount = System.Convert.ToInt32(line, 10);
				break;
			}
		}
		// A missing header or a count of zero or less returns null.
		if (pointCount <= 0)
		{
			return null;
		}
		StationaryItemPoint[] pointArray = new StationaryItemPoint[pointCount];
		// get bomb pos
		int idx = 0;
		// Entries must run in index order from 0. Lines out of order are skipped and leave their
		// slots null.
		while (this.mStringReader.Peek() != -1)
		{
			this.mCurReadString = this.mStringReader.ReadLine();
			if (string.Empty == this.mCurReadString)
			{
				continue;
			}
			int index = this.ReadInt();
			if (idx != index)
			{
				continue;
			}
			pointArray[idx] = new StationaryItemPoint();
			pointArray[idx].mIndex = index;
			pointArray[idx].mName = String.Copy(this.ReadString());
			pointArray[idx].mPos = this.ReadVector();
			pointArray[idx].mReborn = this.ReadFloat();
			// The fields are consumed in file order: index, name, position, reborn, extra value,
			// rotation.
			pointArray[idx].mExtraInfo = this.ReadInt();
			pointArray[idx].mRot = this.ReadVector();
			idx += 1;
		}
		return pointArray;
	}
	protected virtual void ReadItem()
	{
		// "2 Bomb {0,1,0}" yields item "2" and leaves "Bomb {0,1,0}". A leading space gives an
		// empty item, so a double space produces an empty field.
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
				// The invariant culture fixes the dot as the decimal separator.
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
		// There is no empty-token check here, but an empty token splits into one part and so also
		// yields the zero vector.
		Vector3 tempVec = Vector3.zero;
		// trim
		this.mItemString = this.mItemString.TrimStart(new char[] { '{' });
		this.mItemString = this.mItemString.TrimEnd(new char[] { '}' });
		// split floats
		string[] strArray = this.mItemString.Split(new char[] { ',' });
		// Anything other than three parts, such as "{1,2}", gives the zero vector.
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
			// Components set before a failed conversion are kept, and the rest stay 0.
			Debug.LogError(ex.Message);
		}
		return tempVec;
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
} // StationaryItemPointReader
