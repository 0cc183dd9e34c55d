using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ReplayTests : GameTest
{
	string RepFile { get { return Path.Combine(DataDir, "Rep1"); } }

	// Ghost-mode setup on map 1 as SceneScript joins it: StartRecord(1, 1), StartPlay(1), InitShadow, ReadyToPlay.
	static void Race()
	{
		G.SetLevel(1);
		G.LevelMgr.Init(1);
		new ShadowMatch().InitRace();
	}

	// Drives the host for `steps` fixed steps of 0.04 s through ShadowRecord.Record, then finishes and saves
	// Rep1 as a win does; returns the host's state at each step where a sample was due (over 0.1 s gathered).
	static List<object[]> RecordAndSave(int steps)
	{
		List<object[]> expected = new List<object[]>();
		Player host = G.PlayerMgr.GetHostPlayer();
		float gap = 0, time = 0;
		for (int k = 1; k <= steps; k++)
		{
			host.SetPosition(new Vector3(k, 0.5f, -2 * k));
			host.SetVelocity(new Vector3(3, 0, k));
			host.SetRotation(Quaternion.Euler(0, 10 * k, 0));
			G.ShadowRec.Record(0.04f);
			gap += 0.04f;
			if (gap > .1f) { time += gap; gap = 0; expected.Add(new object[] { time, host.GetPosition(), host.GetVelocity(), host.GetRotation() }); }
		}
		G.ShadowRec.FinishRecord(1);
		G.ShadowRec.SaveRep(1);
		return expected;
	}

	[Fact]
	public void BestRunIsSavedInTheDataFolderAndLoadedAtTheNextStart()
	{
		Start();
		Race();
		List<object[]> expected = RecordAndSave(10);
		Assert.Equal(3, expected.Count);

		byte[] bytes = File.ReadAllBytes(RepFile);
		Assert.Equal(12 + 48 * 3, bytes.Length);
		Assert.Equal(new byte[] { 1, 0, 0, 0, 1, 0, 0, 0, 3, 0, 0, 0 }, bytes[..12]);
		BinaryReader r = new BinaryReader(new MemoryStream(bytes, 12, bytes.Length - 12));
		foreach (object[] s in expected)
		{
			Assert.Equal((float)s[0], r.ReadSingle());
			Assert.Equal(1, r.ReadInt32());
			Assert.Equal((Vector3)s[1], new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()));
			Assert.Equal((Vector3)s[2], new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()));
			Quaternion q = (Quaternion)s[3];
			Assert.Equal(new[] { q.x, q.y, q.z, q.w }, new[] { r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle() });
		}

		// The next start loads Rep1 (InitG.SetupOnAwake); the ghost starts on the first sample, and the
		// loaded replay saves back to the same bytes.
		Start();
		Race();
		Assert.True(G.ShadowRec.IsPlaying());
		Assert.Equal((Vector3)expected[0][1], G.PlayerMgr.GetShadowPlayer(1).GetPosition());
		File.Delete(RepFile);
		Assert.True(G.RpMgr.SaveRep(1));
		Assert.Equal(bytes, File.ReadAllBytes(RepFile));
	}

	[Fact]
	public void AnEmptyRecordingLeavesTheSavedReplayAlone()
	{
		Start();
		Race();
		RecordAndSave(3);
		byte[] bytes = File.ReadAllBytes(RepFile);
		G.ShadowRec.StartRecord(1, 1);
		G.ShadowRec.FinishRecord(1);
		Assert.False(G.RpMgr.SaveRep(1));
		Assert.Equal(bytes, File.ReadAllBytes(RepFile));
		Start();
		Assert.True(G.RpMgr.StartPlay(1));
	}

	[Fact]
	public void AReplayWithoutSamplesIsNoGhostAndSetupGoesOn()
	{
		Directory.CreateDirectory(DataDir);
		File.WriteAllBytes(RepFile, new byte[] { 1, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0 });
		Start();
		Race();
		Assert.False(G.ShadowRec.IsPlaying());
		Assert.NotNull(G.PlayerMgr.GetShadowPlayer(1));
	}

	[Fact]
	public void AReadOnlyReplayHeldByAnotherReaderStillLoads()
	{
		Start();
		Race();
		RecordAndSave(3);
		File.SetAttributes(RepFile, FileAttributes.ReadOnly);
		using (File.OpenRead(RepFile))
			Start();
		Assert.True(G.RpMgr.StartPlay(1));
	}
}
