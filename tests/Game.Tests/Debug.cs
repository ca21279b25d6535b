using System;
using UnityEngine;
using Xunit;
public class DebugTests : Fresh
{
    [Fact]
    public void Label()
    {
        Load("level_01");
        Program.Tap(new Vector2(512, 384));
        Run(0.5f);
        Program.Tap(Program.ScreenPoint(GameObject.Find("answer_1")));
        for (int i = 0; i < 200; i++)
        {
            Engine.Step(Frame);
            var c = Script<Collectable>("item_0");
            var f = typeof(Collectable).GetField("MyTextMesh", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var tm = (TextMesh)f.GetValue(c);
            if (i % 5 == 0) Console.WriteLine($"{i} wagon {GameObject.Find("Wagon").transform.position} cam {Camera.main?.transform.position} label {tm.transform.position} goal {c.GoalSCreenCoordinates} collected {!c.renderer.enabled} score {Statistics.GetScore()}");
        }
        Console.WriteLine(string.Join("\n", Engine.Errors));
    }
}
