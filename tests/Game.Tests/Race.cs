using System.Linq;
using UnityEngine;

/// <summary>Drives a level as a player does: skip the intro, answer the first question, wait for Go.</summary>
public abstract class Race : Fresh
{
    protected static Move Cart => Script<Move>("Wagon");
    protected static MoveBySpline Path => Script<MoveBySpline>("Wagon");
    protected static CartAudio Sounds => Script<CartAudio>("Wagon");

    protected static void SkipIntro() => Program.Tap(new Vector2(512, 384));

    protected static void StartRace(string level = "level_01", System.Action before = null)
    {
        Load(level, before);
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        Run(5.2f);
    }

    /// <summary>Starts the race with only the named items on the track.</summary>
    protected static void StartWithItems(params string[] kept) => StartRace("level_01", () =>
    {
        foreach (Collectable c in UnityEngine.Object.FindObjectsOfType(typeof(Collectable)))
            c.gameObject.SetActive(kept.Contains(c.name));
    });

    /// <summary>Takes the loop zones off the track, for leans that would reach them.</summary>
    protected static void NoLoops()
    {
        GameObject.Find("loop_begin").SetActive(false);
        GameObject.Find("loop_end").SetActive(false);
    }

    /// <summary>Taps the right answer of the question on the panel.</summary>
    protected static void AnswerRight(bool right = true)
    {
        string text = GameObject.Find("question_text").guiText.text;
        var question = LoadQuestions.Questions.Values.Cast<Question>().First(q => q.QuestionText == text);
        int index = System.Array.FindIndex(question.Answers, a => a != null && a.Corect == right);
        Run(0.5f);
        Tap("answer_" + (index + 1));
    }

    protected static void RunUntil(System.Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Step(Frame);
    }
}
