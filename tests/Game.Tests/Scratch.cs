using System;
using UnityEngine;
using Xunit;
public class Scratch : Race
{
    [Fact]
    public void S1()
    {
        Load("level_01");
        for (int i = 0; i < 60; i++) { Engine.Step(Frame); if (i % 10 == 0) Console.WriteLine($"cam {GameObject.Find("InGameCamera").camera.enabled} intro {Cart.IsIntro} playing {GameObject.Find("InGameCamera").animation.IsPlaying("InGameCamera")}"); }
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        Run(4.5f);
        for (int i = 0; i < 10; i++) {
            Engine.Step(Frame);
            Transform camera = GameObject.Find("Main Camera").transform, cart = GameObject.Find("Wagon").transform;
            Console.WriteLine($"cam {camera.position} fwd {camera.forward} cart {cart.position} dir {(cart.position-camera.position).normalized} type {Path.cameraType}");
        }
        for (int i = 0; i < 20; i++) { Run(1); Console.WriteLine($"cam t {Time.time} cart {GameObject.Find("Wagon").transform.position} lap {Path.CurrentLap} speed {Path.ObjectSpeed} racing {Cart.IsRacing} paused {Cart.IsPaused} powerups {Hud.Powerups} q {GameObject.Find("question_text").guiText.text}"); }
        Console.WriteLine($"speed {Path.ObjectSpeed} lap {Path.CurrentLap}");
        Console.WriteLine(string.Join("\n", Engine.Errors));
    }
}
