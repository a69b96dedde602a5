using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelJobTests
{
    readonly ITestOutputHelper _out;
    public LevelJobTests(ITestOutputHelper o) { _out = o; }

    [Fact]
    public void Explore()
    {
        GameRun.Boot(config: "level=village01\n");
        foreach (var name in new[] { "village01", "village02", "village03", "plain01" })
        {
            var g = GridDataLoader.Load(Resources.Load<LevelContent>("Levels/" + name + "/content").levelDesign);
            _out.WriteLine(name + " " + g.width + "x" + g.height);
            for (int y = g.height - 1; y >= 0; y--)
            {
                var s = "";
                for (int x = 0; x < g.width; x++) s += g.cells[x, y] ? "#" : ".";
                _out.WriteLine(s);
            }
        }
    }
}
