/*
 * Stores a race replay as a time-ordered list of samples: position, velocity, rotation and an
 * event flag. Recording appends one sample per call with the time accumulated so far. Playback
 * advances its own clock and interpolates the ghost between the samples around that time, moving
 * the cursors forward only. Saving writes type, id, count and then the samples. Loading starts at
 * the count, so the caller must already have read the type and id ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RepRace : Rep {

	/// <summary>
	/// Samples are in ascending mTime order because recording only adds time; the playback search
	/// relies on this.
	/// </summary>
	protected List<SampleInfo> mTrace;

	public RepRace(int id):base(id)
	{
		mTrace = new List<SampleInfo>();
		mType = (int)RepType.Race;
	}

	public override Rep Clone()
	{
		RepRace ret = new RepRace(mID);
		
		ret.mLevelID = mLevelID;
		ret.mDuration = mDuration;
		
		// Flags and cursors are copied along with the samples, so a clone resumes at the same
		// point in the replay.
		ret.mIsRecording = mIsRecording;
		ret.mIsPlaying = mIsPlaying;
		ret.mCurrentTime = mCurrentTime;
		ret.mPrevCursor = mPrevCursor;
		ret.mNextCursor = mNextCursor;
		
		for (int i = 0; i < mTrace.Count; i++)
			ret.mTrace.Add(mTrace[i].Clone());
		return ret;
	}

	[Serializable] public class SampleInfo {
		public float mTime;
		public int mEventFlag;

		public Vector3 mPosition = Vector3.zero;
		public Vector3 mVelocity = Vector3.zero;
		public Quaternion mRotation = Quaternion.identity;

		public virtual SampleInfo Clone()
		{
			SampleInfo ret = new SampleInfo();
			ret.mTime = mTime;
			ret.mEventFlag = mEventFlag;
			ret.mPosition = mPosition;
			ret.mVelocity = mVelocity;
			ret.mRotation = mRotation;
			return ret;
		}
	}

	public override void Clear() {
		base.Clear();
		mTrace.Clear();
	}

	public override bool IsEmpty()
	{
		return mTrace.Count <= 0;
	}
	
	protected override bool InternalLoad(BinaryFileReader fileReader)
	{
		// An unopened reader returns 0 here, which loads nothing but still reports success.
		int traceCount = fileReader.ReadInt();
		for (int i = 0; i < traceCount; i++) {
			SampleInfo sample = new SampleInfo();
			sample.mTime = fileReader.ReadSingle();
			sample.mEventFlag = fileReader.ReadInt();
			sample.mPosition = fileReader.ReadVector3();
			sample.mVelocity = fileReader.ReadVector3();
			sample.mRotation = fileReader.ReadQuaternion();

			mTrace.Add(sample);
		}
		return true;
	}

	protected override bool InternalSave(BinaryFileWriter fileWriter)
	{
		// Layout: type, id, count, then per sample one float, one int, two Vector3s and one
		// Quaternion.
		fileWriter.WriteInt((int)RepType.Race);
		
		fileWriter.WriteInt(mID);
		
		fileWriter.WriteInt(mTrace.Count);
		for (int i = 0; i < mTrace.Count; i++) {
			SampleInfo sample = mTrace[i];
			fileWriter.WriteSingle(sample.mTime);
			fileWriter.WriteInt(sample.mEventFlag);
			fileWriter.WriteVector3(sample.mPosition);
			fileWriter.WriteVector3(sample.mVelocity);
			fileWriter.WriteQuaternion(sample.mRotation);
		}
		
		return true;
	}

	protected override void InternalRecord(float deltaTime, Player player, RepEventType @event)
	{
		SampleInfo sample = new SampleInfo();
		// Time starts from the zero set by Rollback, so the first sample is stamped deltaTime
		// rather than 0.
		mCurrentTime += deltaTime;
		sample.mTime = mCurrentTime;
		sample.mEventFlag = (int)@event;
		sample.mPosition = player.GetPosition();
		sample.mVelocity = player.GetVelocity();
		sample.mRotation = player.GetRotation();
		mTrace.Add(sample);
	}

	protected override void InternalPlay(float deltaTime, ShadowPlayer player)
	{
		mCurrentTime += deltaTime;
		
		// After Rollback both cursors are 0, which passes these checks for any non-empty trace.
		if (mPrevCursor < 0 || mPrevCursor >= mTrace.Count)
			return;
		if (mNextCursor < 0 || mNextCursor >= mTrace.Count)
			return;
		
		if (mCurrentTime >= mTrace[mPrevCursor].mTime && mCurrentTime < mTrace[mNextCursor].mTime) {
			PlayTarget(player);
		}
		else if (mCurrentTime >= mTrace[mTrace.Count - 1].mTime) {
			mPrevCursor = mTrace.Count - 1;
			mNextCursor = mTrace.Count - 1;
			PlayTarget(player);
		}
		else {
			// Scans forward from nextCursor. With times 0.02, 0.04, 0.06 and current 0.05, prev
			// ends at 1 and next at 2. If the current time is before the first sample, both stay
			// at 0.
			int prevCursor = mPrevCursor;
			int nextCursor = mNextCursor;
			for (int i = nextCursor; i < mTrace.Count; i++) {
				SampleInfo sample = mTrace[i];
				
				if (mCurrentTime < sample.mTime) {
					nextCursor = i;
					break;
				}
				
				prevCursor = i;
			}
			mPrevCursor = prevCursor;
			mNextCursor = nextCursor;
			PlayTarget(player);
		}
	}

	protected virtual void PlayTarget(ShadowPlayer player)
	{
		SampleInfo info0 = mTrace[mPrevCursor];
		SampleInfo info1 = mTrace[mNextCursor];
		
		float lerpTime = 0;
		// For times 0.04 and 0.06 with current 0.05, the fraction is 0.5. Gaps of 0.001s or less,
		// including identical cursors, use fraction 0, which avoids dividing by a tiny interval.
		float timeRate = info1.mTime - info0.mTime;
		if (timeRate > 0.001f) {
			lerpTime = Mathf.Clamp((mCurrentTime - info0.mTime) / timeRate, 0.0f, 1.0f);
		}
		
		player.SetRotation(Quaternion.Slerp(info0.mRotation, info1.mRotation, lerpTime));
		player.SetPosition(Vector3.Lerp(info0.mPosition, info1.mPosition, lerpTime));
		player.SetVelocity(Vector3.Lerp(info0.mVelocity, info1.mVelocity, lerpTime));
	}

	public virtual void InernalReadyToPlay(ShadowPlayer player)
	{
		// After Rollback both cursors are 0, so this places the ghost at the first recorded pose.
		PlayTarget(player);
	}

	protected override void InternalReadyToPlay(ShadowPlayer player)
	{
		InernalReadyToPlay(player);
	}
	
	public override Vector3 GetStartPosition()
	{
		// Index 0 throws on an empty trace; IsEmpty tells whether a start pose exists.
		return mTrace[0].mPosition;
	}

	public override Quaternion GetStartRotation()
	{
		return mTrace[0].mRotation;
	}
}
