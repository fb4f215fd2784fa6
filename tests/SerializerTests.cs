/*
 * Checks that Serializer round-trips a Serializable object through a temp file and gives null once
 * the file is gone. Parallel runs are off for the whole assembly because tests share Play.Output,
 * the console writer and Engine state.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SerializerTests
{
    [Serializable]
    public class Saved
    {
        public string Name;
        public int[] Scores;
    }

    [Fact]
    public void SaveThenLoadGivesAnEqualObjectAndAMissingFileGivesNull()
    {
        string file = Path.GetTempFileName();
        Serializer.Save(file, new Saved { Name = "maze", Scores = new[] { 3, 1 } });

        Saved loaded = Serializer.Load<Saved>(file);

        Assert.Equal("maze", loaded.Name);
        Assert.Equal(new[] { 3, 1 }, loaded.Scores);
        File.Delete(file);
        Assert.Null(Serializer.Load<Saved>(file));
    }
}
