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
        Play.Do("wait 12");
        var names = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "CloseBtn" && t.gameObject.activeInHierarchy).Select(t => { var p = t; var s = ""; while (p != null) { s = p.name + "/" + s; p = p.parent; } return s; });
        System.IO.File.WriteAllText("/tmp/t3/probe.txt", string.Join("\n", names));
    }
}
