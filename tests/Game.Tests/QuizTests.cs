/*
 * Plays two quiz dialogues with keys: the Rouxbot quiz in a built scene, and the Brain's questions
 * in level 3-4. Bubble and Speaker build the canvases and anchors that the dialogue scripts are
 * given. Each test loops five rounds, asserting the text shown after each step, then checks that
 * the closing object becomes active. The first test also checks that the chosen answer stays
 * stored under its choice key after the activeChoice switch has been handled.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests : Play
{
    /// <summary>A speech bubble: a canvas holding its text and image.</summary>
    static Canvas Bubble(string name)
    {
        GameObject canvas = new GameObject(name);
        Canvas c = canvas.AddComponent<Canvas>();
        // The text is found later by its name, the bubble's name plus Text, as in
        // BubbleRouxbotText.
        Scenes.UiText(canvas, name + "Text", "");
        GameObject image = new GameObject(name + "Image");
        image.transform.SetParent(canvas.transform);
        image.AddComponent<Image>();
        return c;
    }

    /// <summary>A speaker as its prefab holds it: mouth first, then the bubble's anchor.</summary>
    static GameObject Speaker(string name)
    {
        GameObject speaker = new GameObject(name);
        GameObject mouth = new GameObject(name + "Mouth");
        mouth.transform.SetParent(speaker.transform);
        mouth.AddComponent<Animator>();
        GameObject target = new GameObject(name + "Target");
        target.transform.SetParent(speaker.transform);
        // Returns the target child rather than the speaker, because the quiz fields take the
        // bubble's anchor.
        return target;
    }

    [Fact]
    public void TheRouxbotQuizRunsFiveRoundsThenStartsItsCinematicAndChoicesAreKept()
    {
        StartThenLoad("rouxbot_quiz", () =>
        {
            new GameObject("Choice").AddComponent<ChoiceInitialiser>().choiceName = "spareRouxbot";
            // The initialiser and the switch trigger both use the key spareRouxbot, which is read
            // back from ChoiceControl at the end.
            new GameObject("ChoiceSwitch").AddComponent<TriggerChoice>()._key = "spareRouxbot";
            DialogChoiceController quiz = new GameObject("Quiz").AddComponent<DialogChoiceController>();
            quiz._canvasvridniX = Bubble("BubblevridniX");
            quiz._canvasRouxbot = Bubble("BubbleRouxbot");
            quiz._targetvridniX = Speaker("vridniXQuiz");
            quiz._targetRouxbot = Speaker("Rouxbot");
            quiz._canvasIdee = new[] { Bubble("Idea0"), Bubble("Idea1"), Bubble("Idea2") };
            quiz._targetIdee = new[] { new GameObject("IdeaTarget0"), new GameObject("IdeaTarget1"), new GameObject("IdeaTarget2") };
            quiz._ImageReve = new[] { new Sprite { name = "dream" }, new Sprite { name = "dreamChosen" } };
            quiz._cinematic = new GameObject("AfterQuiz");
            quiz._cinematic.SetActive(false);
        });
        Assert.Equal("Rouxbot question 1?", TextOf("BubbleRouxbotText"));
        // In each round, Space shows the three ideas, RightArrow highlights the second in yellow,
        // and Space has vridniX say answer 2; Space then asks the next question, except after
        // round five.
        for (int round = 1; round <= 5; round++)
        {
            Line(KeyCode.Space);
            Assert.Equal("Answer 3 to question " + round + ".", TextOf("Idea2Text"));
            Line(KeyCode.RightArrow);
            Assert.Equal(Color.yellow, GameObject.Find("Idea1Text").GetComponent<Text>().color);
            Line(KeyCode.Space);
            Assert.Equal("Answer 2 to question " + round + ".", TextOf("BubblevridniXText"));
            if (round < 5)
            {
                Line(KeyCode.Space);
                Assert.Equal("Rouxbot question " + (round + 1) + "?", TextOf("BubbleRouxbotText"));
            }
        }
        // GameObject.Find skips inactive objects, so null here means AfterQuiz is still inactive,
        // and finding it after the last Space means it was activated.
        Assert.Null(GameObject.Find("AfterQuiz"));
        Line(KeyCode.Space);
        Assert.NotNull(GameObject.Find("AfterQuiz"));

        Assert.Equal(1, ChoiceControl.instance.choiceKeys["spareRouxbot"]);
        // The switch is expected to be turned back off within a second, while the stored choice
        // stays 1.
        SwitchController.TurnSwitch("activeChoice", true);
        Line();
        Assert.False(SwitchController.interrupteurs["activeChoice"]);
        Assert.Equal(1, ChoiceControl.instance.choiceKeys["spareRouxbot"]);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBrainAsksItsQuestionsTheAnswersComeFromThePadsAndTheEndStartsAfterFive()
    {
        LevelScene.Register("level3_4", 3, 4, game =>
        {
            new GameObject("Cythoteks");
            GameObject brain = new GameObject("Brain");
            foreach (string part in new[] { "Mouth", "Body", "BubbleTarget", "Visual" })
                new GameObject(part).transform.SetParent(brain.transform);
            // Child 3 is Visual, by the order in which the loop above parents the parts.
            brain.transform.GetChild(3).gameObject.AddComponent<Animator>();
            DialogBrain dialog = brain.AddComponent<DialogBrain>();
            dialog._canvasBulle = Bubble("BubbleBrain");
            dialog._restart = new GameObject("Restart");
            dialog._restart2 = new GameObject("Restart2");
            dialog._startFin = new GameObject("StartFin");
            QuestionController questions = new GameObject("QuestionController").AddComponent<QuestionController>();
            questions._questionObject = Text("Question");
            questions._answer1Object = Text("Answer1");
            questions._answer2Object = Text("Answer2");
            questions._answer3Object = Text("Answer3");
            questions._startAnswer = new GameObject("StartAnswer");
            // All four start objects begin inactive so that their activation can be asserted, and
            // the loop sets each one back to inactive after checking it.
            foreach (GameObject start in new[] { dialog._restart, dialog._restart2, dialog._startFin, questions._startAnswer }) start.SetActive(false);
            new GameObject("BrainSwitch").AddComponent<TriggerDialogBrain>();
            // The pad is a trigger from x = 2.5 to 3.5, which the player enters when moved to x =
            // 3.
            TriggerAnswer pad = LevelScene.Zone<TriggerAnswer>("Pad2", 3);
            pad._numAnswer = 2;
            pad._switchAnswer = new GameObject("PadSwitch");
        });
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("level3_4");
        Host.Run(0.5f);
        DialogBrain brainDialog = GameObject.Find("Brain").GetComponent<DialogBrain>();
        Transform player = LevelScene.Chara.transform;

        SwitchController.TurnSwitch("brain", true);
        Line();
        Assert.Equal("Let us begin. Here is my first question.", TextOf("BubbleBrainText"));
        for (int round = 1; round <= 5; round++)
        {
            Line(KeyCode.Return);
            Assert.EndsWith("?", TextOf("BubbleBrainText"));
            Line(KeyCode.Return);
            Assert.StartsWith("Think carefully", TextOf("BubbleBrainText"));
            Assert.StartsWith("Brain question", TextOf("Question"));
            Line(KeyCode.Return);
            Assert.True(brainDialog._restart.activeSelf);
            brainDialog._restart.SetActive(false);

            // Standing on the pad for 2.2 seconds is expected to leave Answer1 empty and show the
            // second answer; stepping off and running 3 seconds lets the brain respond.
            player.position = new Vector3(3, -0.1f, 0);
            Host.Run(2.2f);
            Assert.Equal("", TextOf("Answer1"));
            Assert.StartsWith("Choice 2", TextOf("Answer2"));
            player.position = new Vector3(0, -0.1f, 0);
            Host.Run(3);
            // After the fifth answer the loop stops, and StartFin is expected to be active instead
            // of another question coming.
            if (round == 5) break;
            Assert.StartsWith("So that is your answer", TextOf("BubbleBrainText"));
            Line(KeyCode.Return);
            Assert.True(brainDialog._restart2.activeSelf);
            brainDialog._restart2.SetActive(false);
            SwitchController.TurnSwitch("brain", true);
            Line();
            // Round 4 leads into the fifth and last question, so the brain's wording changes
            // there.
            Assert.Equal(round == 4 ? "Here is my last question." : "Next question.", TextOf("BubbleBrainText"));
        }
        Assert.True(brainDialog._startFin.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
