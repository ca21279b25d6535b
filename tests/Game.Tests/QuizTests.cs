/*
 * Exercises the quiz and collectable flow through the Race helpers. Each test loads or starts a
 * race, advances frames with Run, RunUntil and Engine.Step, taps GUI objects by name, then checks
 * static state in Statistics, Hud and ShowQuestion alongside scene objects. Static settings such
 * as Collectable.ItemsPerQuestion and Statistics.AnswerSet are set before the level starts, so
 * they are in effect while it sets up. AnswerRight picks an answer by matching the panel text
 * against the loaded questions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests : Race
{
    /// <summary>
    /// Finds the spawned points label whose material is not fully transparent. SingleOrDefault
    /// gives null when none is visible and throws if two are, so callers expect exactly one label
    /// on show.
    /// </summary>
    static TextMesh VisibleLabel() => UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>()
        .SingleOrDefault(t => t.name == "PointsLabel(Clone)" && t.renderer.material.color.a > 0);

    [Fact]
    public void ACollectedItemHidesItsLabelFliesToTheScoreAndItComesBack()
    {
        // Only item_6 stays active, so every score change in this test comes from that pickup.
        StartWithItems("item_6");
        var item = Script<Collectable>("item_6");
        // RunUntil stops after 5 seconds of frames, so a missed pickup fails the following asserts
        // instead of hanging.
        RunUntil(() => !item.renderer.enabled, 5);
        Assert.False(item.collider.enabled);
        Assert.True(item.audio.isPlaying);
        // One extra frame lets the label appear before its height is sampled.
        Engine.Step(Frame);
        float y = VisibleLabel().transform.position.y;
        Run(0.2f);
        Assert.True(VisibleLabel().transform.position.y > y);
        // Points are credited after the label's flight, not at pickup. The score is 0 at 0.2 s, 10
        // after another 1.3 s, and still 10 a second later, so it is added once.
        Assert.Equal(0, Statistics.GetScore());
        Run(1.3f);
        Assert.Equal(10, Statistics.GetScore());
        Assert.Equal(1, Hud.Powerups);
        Run(1);
        Assert.Equal(10, Statistics.GetScore());
        // The item comes back: its renderer and collider are enabled again within 3 seconds.
        RunUntil(() => item.renderer.enabled, 3);
        Assert.True(item.collider.enabled);
    }

    [Fact]
    public void ANegativeItemCountsDown()
    {
        // The callback runs during Load, before the race. It turns off every collectable but
        // item_2 and makes that one negative, worth -10 at each of its three point entries.
        Load("level_01", () =>
        {
            foreach (Collectable c in UnityEngine.Object.FindObjectsOfType(typeof(Collectable)))
            {
                c.gameObject.SetActive(c.name == "item_2");
                c.PowerupPoints = new[] { -10, -10, -10 };
                c.bIsPositive = false;
            }
        });
        SkipIntro();
        Run(0.5f);
        Tap("answer_1");
        // After 8 seconds the single pickup has taken Powerups to -1 and the score to -10.
        Run(8);
        Assert.Equal(-1, Hud.Powerups);
        Assert.Equal(-10, Statistics.GetScore());
    }

    [Fact]
    public void EnoughItemsBringAQuizQuestion()
    {
        // ItemsPerQuestion is static, so it is lowered to 2 before the race starts; the two kept
        // items then trigger a question.
        Collectable.ItemsPerQuestion = 2;
        StartWithItems("item_2", "item_3");
        Run(3);
        // Reaching the threshold resets Powerups to 0 and pauses the cart for the question.
        Assert.Equal(0, Hud.Powerups);
        Assert.True(Cart.IsPaused);
        string question = GameObject.Find("question_text").guiText.text;
        // The shown question must come from the pool with ID 8 or higher. The last test shows the
        // profile questions end at MaxID 7.
        Assert.Contains(LoadQuestions.Questions.Values.Cast<Question>(), q => q.ID >= 8 && q.QuestionText == question);
    }

    [Fact]
    public void TheFirstProfileQuestionIsShownAndItsAnswerRecorded()
    {
        Load("level_01");
        SkipIntro();
        Assert.Equal("How old are you?", GameObject.Find("question_text").guiText.text);
        Assert.Equal(new[] { "Under 18", "18 to 30", "Over 30" }, new[] { 1, 2, 3 }.Select(i => GameObject.Find("answer_" + i).guiText.text));
        Run(0.5f);
        Tap("answer_2");
        // Answer_2 stores index 1 in ConstAnswers[0] and leaves Corrects and AnswerdQuestions at
        // 0, so profile answers are not scored.
        Assert.Equal(1, ShowQuestion.ConstAnswers[0]);
        Assert.Equal(0, ShowQuestion.Corrects);
        Assert.Equal(0, Statistics.AnswerdQuestions);
    }

    [Fact]
    public void QuizAnswersScoreChangeTheItemsAndTheThirdWins()
    {
        StartWithItems("item_23");
        var item = Script<Collectable>("item_23");
        Assert.Equal(10, item.iPoints);
        int score = Statistics.GetScore();

        // OnShow raises a question directly, without collecting items.
        ShowQuestion.OnShow();
        AnswerRight();
        // A right answer adds 100, counts one correct, plays cheer and raises the item's points
        // from 10 to 20.
        Assert.Equal(score + 100, Statistics.GetScore());
        Assert.Equal(1, ShowQuestion.Corrects);
        Assert.True(CartAnimations.IsPlaying("cheer"));
        Assert.Equal(20, item.iPoints);
        Assert.False(Statistics.IsSuccessful);

        Run(1);
        ShowQuestion.OnShow();
        // A wrong answer leaves the score and Corrects alone and plays the fail sound. It still
        // raises the item to 30, so the points grow with each answered question.
        AnswerRight(false);
        Assert.Equal(score + 100, Statistics.GetScore());
        Assert.Equal(1, ShowQuestion.Corrects);
        Assert.True(Sounds.Fail.isPlaying);
        Assert.Equal(30, item.iPoints);

        Run(1);
        ShowQuestion.OnShow();
        AnswerRight();
        // AnswerdQuestions counts the wrong answer too. On the third answer the race is marked
        // successful and the item is deactivated.
        Assert.Equal(3, Statistics.AnswerdQuestions);
        Assert.True(Statistics.IsSuccessful);
        Assert.False(item.gameObject.activeSelf);
    }

    [Fact]
    public void AnAnswerHeldAfterTheFinishCountsOnce()
    {
        // A threshold of 1000 stops pickups from raising questions during the race.
        Collectable.ItemsPerQuestion = 1000;
        StartRace();
        // A thumb rests on the screen from before the finish, so the finger on the answer is a second touch.
        Input.TouchDown(new Vector2(512, 600));
        RunUntil(() => Cart.RaceFinished);
        ShowQuestion.OnShow();
        Run(0.5f);
        // The answer is pressed as a raw touch at the button's screen point while the earlier
        // touch is still down. Over the next 0.2 s it must count exactly once.
        Input.TouchDown(Program.ScreenPoint(GameObject.Find("answer_1")));
        Run(0.2f);
        Assert.Equal(1, Statistics.AnswerdQuestions);
        Assert.Equal(1, ShowQuestion.Corrects);
    }

    [Fact]
    public void ATwoAnswerQuestionHidesTheThirdAndTheLinkOpens()
    {
        StartRace();
        var show = Script<ShowQuestion>("Question");
        // These debug fields force question 12 to appear on a following frame.
        show.DebugQuestionNumber = 12;
        show.DebugShowQuestion = true;
        Run(0.5f);
        Assert.True(GameObject.Find("answer_3").activeSelf);
        Tap("internet");
        // The internet button opens the question's link, which is recorded in
        // Application.OpenedUrls.
        Assert.Equal("http://www.coastergame.example/steel", Application.OpenedUrls.Last());
        Tap("answer_1");

        Run(1);
        show.DebugQuestionNumber = 9;
        show.DebugShowQuestion = true;
        Run(0.5f);
        // Question 9 has two answers, so answer_3 is not found and the internet button's texture
        // is off.
        Assert.Null(GameObject.Find("answer_3"));
        Assert.False(GameObject.Find("internet").guiTexture.enabled);
    }

    [Fact]
    public void OnceEveryQuestionIsUsedTheGameIsOver()
    {
        StartRace();
        // Seven constant questions and six OnShow calls leave GameOver at 0; the seventh OnShow
        // sets it to 1.
        for (int i = 1; i < 8; i++) ShowQuestion.ShowConstQuestion();
        for (int i = 0; i < 6; i++) ShowQuestion.OnShow();
        Assert.Equal(0, Statistics.GameOver);
        ShowQuestion.OnShow();
        Assert.Equal(1, Statistics.GameOver);
    }

    [Fact]
    public void TheHudShowsTheScoreAndPulsesOnAnUpdate()
    {
        // With no items kept, the HUD shows its starting values.
        StartWithItems();
        var hud = Script<Hud>("Hud");
        Assert.Equal(Statistics.GetScore().ToString(), GameObject.Find("points").guiText.text);
        Assert.Equal("3", GameObject.Find("questions").guiText.text);
        Assert.Equal(Hud.Powerups.ToString(), GameObject.Find("powerups").guiText.text);
        Assert.Equal("40", GameObject.Find("next_question").guiText.text);

        Run(1.1f);
        // AddPoints(5) switches the points text to the huge font and UpdatedColor. It drops to
        // large after 0.1 s, and the colour returns to NormalColor after another 1.1 s.
        Script<Statistics>("Main Camera").AddPoints(5);
        Engine.Step(Frame);
        Assert.Equal("huge", GameObject.Find("points").guiText.font.name);
        Assert.Equal(hud.UpdatedColor, hud.PointsStyle.normal.textColor);
        Run(0.1f);
        Assert.Equal("large", GameObject.Find("points").guiText.font.name);
        Run(1.1f);
        Assert.Equal(hud.NormalColor, hud.PointsStyle.normal.textColor);
    }

    [Fact]
    public void SmallScreensGetSmallFonts()
    {
        // Screen.width is set before Load so the small width applies while the level sets up its
        // fonts.
        Screen.width = 480;
        Load("level_01");
        Assert.Equal("small", GameObject.Find("questions").guiText.font.name);
        Assert.Equal("small", GameObject.Find("answer_1").guiText.font.name);
    }

    [Fact]
    public void OnPauseTogglesTheCartAndTheHud()
    {
        StartRace();
        // OnPause toggles. The first call pauses the cart and hides the HUD; the second restores
        // both and the left control.
        Hud.OnPause();
        Assert.True(Cart.IsPaused);
        Assert.False(GameObject.Find("points").guiText.enabled);
        Assert.True(Hud.Hiden);
        Hud.OnPause();
        Assert.False(Cart.IsPaused);
        Assert.True(GameObject.Find("points").guiText.enabled);
        Assert.True(GameObject.Find("left").activeSelf);
    }

    [Fact]
    public void TheProfileQuestionsLoadAndTheQuestionFormPausesTime()
    {
        LoadQuestions.LoadProfileQuestion();
        // Profile questions alone give 8 entries with MaxID 7. With AnswerSet 2, Load adds 5 more
        // for 13, with ID 9 taken from that set.
        Assert.Equal(8, LoadQuestions.Questions.Count);
        Assert.Equal(7, LoadQuestions.MaxID);
        Statistics.AnswerSet = 2;
        LoadQuestions.Load();
        Assert.Equal(13, LoadQuestions.Questions.Count);
        Assert.Equal("Where do riders board the train?", ((Question)LoadQuestions.Questions[9]).QuestionText);
        // Showing the form sets Time.timeScale to 0.
        QuestionForm.Show();
        Assert.Equal(0f, Time.timeScale);
    }
}
