/*
 * Base for replay records, with a guarded record/play state machine. Public methods check the
 * recording and playing flags, then call protected Internal* hooks that subclasses override. The
 * base hooks do nothing, and IsEmpty is true, so a plain Rep never saves or plays. Rollback zeroes
 * time and cursors at every start or finish. Typical order: StartRecord, Record each step,
 * FinishRecord, Save; or Load, ReadyToPlay, StartPlay, Play each step, FinishPlay.
 */
using System;
using UnityEngine;

[Serializable]
public class Rep {
	
	protected int mType;
	protected int mID;
	
	protected int mLevelID;
	protected float mDuration;
	
	protected bool mIsRecording;
	protected bool mIsPlaying;
	
	protected float mCurrentTime;
	protected int mPrevCursor;
	protected int mNextCursor;

	public Rep(int id) {
		mID = id;
	}
	
	public virtual int GetRepType() {
		return mType;
	}
	
	public virtual int GetRepID() {
		return mID;
	}
	
	public virtual Rep Clone() {
		return null;
	}

	public virtual void Clear() {
		mLevelID = 0;
		mDuration = 0;

		mIsRecording = false;
		mIsPlaying = false;

		Rollback();
	}

	public virtual void Rollback() {
		mCurrentTime = 0;
		mPrevCursor = 0;
		mNextCursor = 0;
	}

	public virtual bool IsEmpty() {
		return true;
	}

	public virtual bool Load(BinaryFileReader fileReader) {
		// Clearing first keeps loaded data from being appended to an existing trace.
		if (!IsEmpty()) {
			Clear();
		}
		return InternalLoad(fileReader);
	}

	public virtual bool Save(BinaryFileWriter fileWriter) {
		// An empty record fails before anything is written to the file.
		if (IsEmpty()) {
			Debug.Log("Rep.Save Rep is empty.");
			return false;
		}
		return InternalSave(fileWriter);
	}

	public virtual void Record(float deltaTime, Player player, RepEventType @event) {
		// Recording and playing exclude each other; a call while both flags are set does nothing.
		if (mIsPlaying || !mIsRecording) {
			return;
		}
		InternalRecord(deltaTime, player, @event);
	}

	public virtual void Play(float deltaTime, ShadowPlayer player) {
		if (mIsRecording || !mIsPlaying) {
			return;
		}
		
		if (IsEmpty()) {
			return;
		}
		
		InternalPlay(deltaTime, player);
	}

	public virtual void StartRecord() {
		mIsRecording = true;
		Rollback();
	}

	public virtual void FinishRecord() {
		mIsRecording = false;
		Rollback();
	}

	public virtual void StartPlay() {
		mIsPlaying = true;
		Rollback();
	}

	public virtual void FinishPlay() {
		mIsPlaying = false;
		Rollback();
	}

	public virtual void ReadyToPlay(ShadowPlayer player) {
		// Rolling back before the empty check resets the cursors even when there is nothing to
		// play.
		Rollback();

		if (IsEmpty()) {
			return;
		}
		InternalReadyToPlay(player);
	}

	protected virtual bool InternalLoad(BinaryFileReader fileReader) {
		return false;
	}

	protected virtual bool InternalSave(BinaryFileWriter fileWriter) {
		return false;
	}

	protected virtual void InternalRecord(float deltaTime, Player player, RepEventType @event) {
	}

	protected virtual void InternalPlay(float deltaTime, ShadowPlayer player) {
	}

	protected virtual void InternalReadyToPlay(ShadowPlayer player) {
	}

	public virtual Vector3 GetStartPosition() {
		return new Vector3();
	}
	
	public virtual Quaternion GetStartRotation() {
		return new Quaternion();
	}

	
}
