/*
 * Reads and writes a file as a flat sequence of booleans, length-prefixed strings, ints and floats
 * through BinaryReader and BinaryWriter. A Vector3 is stored as three floats (x, y, z) and a
 * Quaternion as four (x, y, z, w), so a value must be read back in the order and shape it was
 * written. Open must succeed before any read or write. While no stream is open, reads return
 * defaults (false, null, 0, zero vector, identity quaternion) and writes do nothing. Close
 * releases the stream so the same object can be opened again.
 */
using System;
using UnityEngine;
using System.IO;

[Serializable]
public class BinaryFileReader {
    public BinaryFileReader() {
    }

	/// <summary>
	/// Null means no file is open; every read method checks this before touching the stream.
	/// </summary>
	protected BinaryReader mFileReader = null;

	public virtual bool Open(string fileName)
	{
		// A missing file fails quietly with false rather than throwing.
		if (!File.Exists(fileName)){
			return false;
		}

		try{
			mFileReader = new BinaryReader(File.OpenRead(fileName));
		}catch(Exception e){
			Debug.Log(e);
		}

		if (mFileReader == null){
			return false;
		}
		return true;
	}

	public virtual bool ReadBoolean()
	{
		if (mFileReader == null){
			return false;
		}
		return mFileReader.ReadBoolean();
	}

	public virtual string ReadString()
	{
		if (mFileReader == null){
			return null;
		}
		return mFileReader.ReadString();
	}

	public virtual int ReadInt()
	{
		if (mFileReader == null){
			return 0;
		}
		return mFileReader.ReadInt32();
	}

	public virtual float ReadSingle()
	{
		if (mFileReader == null){
			return 0;
		}
		return mFileReader.ReadSingle();
	}

	public virtual Vector3 ReadVector3()
	{
		Vector3 vec = Vector3.zero;
		if (mFileReader == null){
			return vec;
		}
		// Component order x, y, z matches WriteVector3.
		vec.x = mFileReader.ReadSingle();
		vec.y = mFileReader.ReadSingle();
		vec.z = mFileReader.ReadSingle();
		return vec;
	}

	public virtual Quaternion ReadQuaternion()
	{
		Quaternion quat = Quaternion.identity;
		if (mFileReader == null){
			return quat;
		}
		// Component order x, y, z, w matches WriteQuaternion.
		quat.x = mFileReader.ReadSingle();
		quat.y = mFileReader.ReadSingle();
		quat.z = mFileReader.ReadSingle();
		quat.w = mFileReader.ReadSingle();
		return quat;
	}

	public virtual void Close()
	{
		if (mFileReader != null){
			mFileReader.Close();
			// Clearing the field makes a second Close do nothing and makes later reads return
			// defaults.
			mFileReader = null;
		}
	}
}


[Serializable]
public class BinaryFileWriter {
    public BinaryFileWriter() {
    }

	protected BinaryWriter mFileWriter = null;

	public virtual bool Open(string fileName)
	{
		try{
			// FileMode.Create replaces the contents of an existing file, or creates the file if it
			// is missing.
			mFileWriter = new BinaryWriter(File.Open(fileName, FileMode.Create));
		}catch(Exception e){
			Debug.Log(e);
		}

		if (mFileWriter == null){
			return false;
		}
		return true;
	}

	public virtual void WriteBoolean(bool v)
	{
		if (mFileWriter == null){
			return;
		}
		mFileWriter.Write(v);
	}

	public virtual void WriteString(string v)
	{
		if (mFileWriter == null){
			return;
		}
		// BinaryWriter writes strings with a length prefix, which is the form ReadString expects.
		mFileWriter.Write(v);
	}

	public virtual void WriteInt(int v)
	{
		if (mFileWriter == null){
			return;
		}
		mFileWriter.Write(v);
	}

	public virtual void WriteSingle(float v)
	{
		if (mFileWriter == null){
			return;
		}
		mFileWriter.Write(v);
	}

	public virtual void WriteVector3(Vector3 v)
	{
		if (mFileWriter == null){
			return;
		}
		mFileWriter.Write(v.x);
		mFileWriter.Write(v.y);
		mFileWriter.Write(v.z);
	}

	public virtual void WriteQuaternion(Quaternion v)
	{
		if (mFileWriter == null){
			return;
		}
		mFileWriter.Write(v.x);
		mFileWriter.Write(v.y);
		mFileWriter.Write(v.z);
		mFileWriter.Write(v.w);
	}

	public virtual void Close()
	{
		if (mFileWriter != null){
			mFileWriter.Close();
			mFileWriter = null;
		}
	}
}

[Serializable]
public class BinaryFile : MonoBehaviour {
	public	BinaryFile() {
    }
}
