/*
 * Checks two stores the game starts from: values written through FileDB and read back by key, and
 * a config table encrypted with GameServer.ConfigFiles and parsed into ForceConfig rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The saves and config tables that every job starts from.
public class SaveAndConfigTests
{
    /// <summary>
    /// A static constructor runs before any test in this class, so FileDB works under a fresh temp
    /// folder whose name carries a new GUID, giving each run its own folder.
    /// </summary>
    static SaveAndConfigTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void FileDBKeepsAValueAcrossAReadFromTheFile()
    {
        FileDB.Save("bgm", "close");
        FileDB.Save("se", "open");

        Assert.Equal("close", FileDB.Loads("bgm"));
        Assert.Equal("open", FileDB.Loads("se"));
        // A key that was never saved reads back as string.Empty, not null.
        Assert.Equal(string.Empty, FileDB.Loads("never-saved"));
    }

    [Fact]
    public void ConfigRowsAreReadFromTheEncryptedTableTheServerSends()
    {
        // Row 2 leaves out Name and LockTime, and the test expects Name to come back as "" rather
        // than null.
        string table = "[{\"_id\":1,\"LV\":1,\"Name\":\"初入江湖\",\"EXP\":100,\"LockTime\":1.5},{\"_id\":2,\"LV\":2,\"EXP\":250}]";

        // Rows are keyed by their _id, so the lookups below use 1 and 2.
        Dictionary<int, ConfigBase> rows = ConfigBase.GetConfigListFormData<ForceConfig>(GameServer.ConfigFiles.Encrypt(table));

        ForceConfig first = (ForceConfig)rows[1], second = (ForceConfig)rows[2];
        Assert.Equal(("初入江湖", 100, 1.5f), (first.Name, first.EXP, first.LockTime));
        Assert.Equal((2, 250, ""), (second.LV, second.EXP, second.Name));
    }
}
