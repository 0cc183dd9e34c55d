/*
 * Checks the two course readers against the test resource files. CheckPointReader yields gates
 * with a name, point, normal and the indices of their neighbouring gates, and StartPointReader
 * yields named points with normals. Both return null for a file without a valid count, and
 * CheckPointReader also returns null for a missing file. A setting written through one
 * PlayerPrefManager must be read back by a new one after Restart.
 */
using UnityEngine;
using Xunit;

public class ReaderTests : GameTest
{
	public ReaderTests() { UseTestResources(); }

	[Fact]
	public void CheckPointReaderReadsGatesWithTheirNeighbours()
	{
		CheckPoint[] cps = new CheckPointReader().Load("Course/cp");
		Assert.Equal(3, cps.Length);
		Assert.Equal("start", cps[0].mName);
		Assert.Equal(new Vector3(0, 0, -10.5f), cps[0].mPoint);
		Assert.Equal(new Vector3(0, 0, 1), cps[1].mNormal);
		// Neighbours wrap around: the first gate's previous gate is the last (2), and the last
		// gate's next gate is the first (0).
		Assert.Equal(new[] { 2 }, cps[0].mPrevPoint);
		Assert.Equal(new[] { 0 }, cps[2].mNextPoint);
	}

	[Fact]
	public void ReadersRefuseAFileWithoutAValidCount()
	{
		Assert.Null(new CheckPointReader().Load("Course/cp_bad"));
		Assert.Null(new StartPointReader().Load("Course/sp_bad"));
		Assert.Null(new CheckPointReader().Load("Course/missing"));
	}

	[Fact]
	public void StartPointReaderReadsPointsAndNormals()
	{
		StartPoint[] sps = new StartPointReader().Load("Course/sp");
		Assert.Equal(2, sps.Length);
		Assert.Equal("sp1", sps[1].mName);
		Assert.Equal(new Vector3(-4, 0, -42.5f), sps[0].GetPoint());
		Assert.Equal(new Vector3(1, 0, 0), sps[1].GetNormal());
	}
}

public class PlayerPrefManagerTests : GameTest
{
	[Fact]
	public void ASettingSurvivesARestart()
	{
		new PlayerPrefManager().SetMusicStatus(false);
		new PlayerPrefManager().SetMapLock(3);
		Restart();
		PlayerPrefManager prefs = new PlayerPrefManager();
		Assert.False(prefs.GetMusicStatus());
		Assert.Equal(3, prefs.GetMapLock());
		// Settings persist in PlayerPrefs.txt in the data folder.
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataDir, "PlayerPrefs.txt")));
	}
}
