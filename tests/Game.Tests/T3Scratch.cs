using System;
using System.Linq;
using UnityEngine;
using Xunit;
public class T3Scratch
{
    [Fact]
    public void Probe()
    {
        Play.Start();
        Play.Save.levelIndex = 4;
        Play.Do("wait 60", "show Canvas");
        System.IO.File.WriteAllText("/tmp/t3/probe.txt", Play.Log.ToString());
    }
}
