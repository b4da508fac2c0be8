using System;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The intro tutorial in scene "main", played by a new player from the first morning to the first night: its steps in
/// turn, their order, the completion that lasts, the reset of an unfinished tutorial, the language pick and the
/// pointy fingers.
/// </summary>
[Collection("Engine")]
public class TutorialTest : GamePlay
{
    private const string Canvas = "TutorialCanvas(Clone)/";
    private const string Customer1 = "Canvas/OfficeWorld/Building/Floor1/Customer1/Figure";
    private const string Session = "TradingCanvas/Sessions/TradingSessionUI(Clone)/";

    public TutorialTest()
    {
        playsTheTutorial = true;
    }

    private static string Next(int step)
    {
        return "click " + Canvas + "IntroTutorial" + step + "/Window/Next";
    }

    /// <summary>What the player does to end each step (index: the step).</summary>
    private static readonly string[][] endings = new string[][]
    {
        null,
        new[] { Next(1) },
        new[] { Next(2), "wait 5" },
        new[] { Next(3) }, new[] { Next(4) }, new[] { Next(5) }, new[] { Next(6) }, new[] { Next(7) }, new[] { Next(8) },
        new[] { "click UICanvas/EnterShopButton" },
        new[] { Next(10) }, new[] { Next(11) }, new[] { Next(12) }, new[] { Next(13) },
        new[] { "click UICanvas/ExitShopButton" },
        // The first customer sits down with an offer.
        new[] { "wait 10" },
        new[] { "click " + Customer1 + "/SpeechBubble/Balloon/MissionOffer", "wait 1", "click " + Customer1 + "/SpeechBubble/Balloon/Mission/Accept" },
        new[] { "click UICanvas/TradeButton" },
        new[] { Next(18) },
        new[] { "click " + Session + "TransactButtons/LongBuy" },
        new[] { Next(20) },
        new[] { "click " + Session + "StockButtons/Maple Motors" },
        new[] { "wait 390", "click TradingCanvas/GotoOfficeWorld", "wait 3" },
        null,
        null,
    };

    /// <summary>Starts a new player and plays the steps before the step given (the clicks end each one).</summary>
    private void PlayTo(int step)
    {
        Start();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 4");
        for (int done = 1; done < step; done++)
        {
            Assert.Equal(UITextContainer.Instance.GetUIText("tutorial_" + done), TextOf(done));
            Run(Ending(done));
            Run("wait 0.5");
        }
    }

    /// <summary>The clicks that end the step; the mood and the evaluation are clicked where the customer shows them.</summary>
    private static string[] Ending(int step)
    {
        string balloon = Customer1 + "/SpeechBubble/Balloon/";
        if (step == 23)
        {
            return new[] { "click " + balloon + (Find(balloon + "MiniHappy").activeSelf ? "MiniHappy" : "MiniSad"), "wait 1" };
        }
        if (step == 24)
        {
            foreach (Transform window in Find(balloon).transform)
            {
                if (window.gameObject.activeSelf && window.name.StartsWith("Evaluation"))
                {
                    return new[] { "click " + balloon + window.name + "/Ok", "wait 3", "click UICanvas/GoToSleepButton", "wait 2" };
                }
            }
        }
        return endings[step];
    }

    private static string TextOf(int step)
    {
        GameObject text = Find(Canvas + "IntroTutorial" + step + "/Window/Text");
        return text == null ? null : text.GetComponent<Text>().text;
    }

    [Fact]
    public void IntroStepsRunFromTheFirstMorningToTheFirstNightAndStayDone()
    {
        PlayTo(25);
        Assert.True(TutorialController.Instance.IsCompleted);
        Assert.Null(Find("TutorialCanvas(Clone)"));
        Assert.Equal(new DateTime(1920, 1, 2, 0, 0, 0), TimeController.Instance.CurrentGameWorldTime.Date);

        Start();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20");
        Assert.Contains("IntroTutorial24", Data.CompletedTutorialIDs);
        Assert.Equal(new DateTime(1920, 1, 2, 8, 0, 0), TimeController.Instance.CurrentGameWorldTime);
        Assert.Null(Find("TutorialCanvas(Clone)"));
        Assert.True(MarketController.Instance.IsOpen(Data.SessionID));
        Assert.True(Find(Customer1).activeSelf);
    }

    [Fact]
    public void UnfinishedTutorialStartsAgainWithTheProgressReset()
    {
        PlayTo(17);
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(40, false);
        Assert.Equal(16, Data.CompletedTutorialIDs.Count);

        Start();
        Assert.Empty(Data.CompletedTutorialIDs);
        Assert.Equal(0, Data.OfficeWorldDollars);
        Assert.Equal(new DateTime(1920, 1, 1), Data.DateTime);
        Run("click TitleScreen/Wrapper/StartButton2", "wait 4");
        Assert.Equal(UITextContainer.Instance.GetUIText("tutorial_1"), TextOf(1));
    }

    [Fact]
    public void StepEndsOnlyAfterItsPredecessorAndIsNotEnteredAgain()
    {
        PlayTo(1);
        // The first step has no predecessor that a finish could find taken; shopping ends step 9 only after step 8.
        TutorialController.Instance.FinishAndEnterNext(1);
        Run("click UICanvas/EnterShopButton", "wait 0.5");
        Assert.Empty(Data.CompletedTutorialIDs);
        Assert.Null(TextOf(2));
        Assert.Null(TextOf(10));
        Assert.Equal(UITextContainer.Instance.GetUIText("tutorial_1"), TextOf(1));

        // A finished step is not entered again, by a switch or by the market's open.
        Run(Next(1), "wait 0.5", Next(2), "wait 5", Next(3), "wait 0.5");
        SwitchTutorial back = Find(Canvas + "IntroTutorial4").AddComponent<SwitchTutorial>();
        SceneTools.Set(back, "tutorialToFinish", "IntroTutorial4");
        SceneTools.Set(back, "tutorialToEnter", "IntroTutorial3");
        SceneTools.Set(back, "tutorialRequiredToEnter", "IntroTutorial2");
        back.Go();
        TutorialController.Instance.EnterTutorialIfNotAlreadyTaken("IntroTutorial3");
        Assert.Null(TextOf(3));
        Assert.Equal(UITextContainer.Instance.GetUIText("tutorial_4"), TextOf(4));
    }

    [Fact]
    public void LanguageIsPickedDuringTheFirstStepAndFingersPointUntilTheirStepEnds()
    {
        PlayTo(1);
        Run("click UICanvas/TutorialLanguageSelector/German", "frames 1");
        Assert.Equal("Willkommen in Ihrem Büro! Ich zeige Ihnen alles. Wählen Sie zuerst Ihre Sprache.", TextOf(1));
        Run(Next(1), "frames 1");
        Assert.Null(Find("UICanvas/TutorialLanguageSelector"));

        PlayTo(9);
        Image finger = Find("UICanvas/EnterShopButton/PointyFinger").GetComponent<Image>();
        Assert.Equal(0f, finger.color.a);
        Run("wait 1.5");
        Assert.Equal(1f, finger.color.a);
        Vector2 position = finger.rectTransform.anchoredPosition;
        Assert.True(Mathf.Abs(position.x) <= 6f && position.y >= -6f && position.y <= 30f);
        Run("click UICanvas/EnterShopButton", "frames 1");
        Assert.Null(Find("UICanvas/EnterShopButton/PointyFinger"));
    }
}
