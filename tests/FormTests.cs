/*
 * Drives a fresh scene from Example.BuildScene for each test and asserts on console output
 * captured in a StringWriter; the constructor runs one frame, so every behaviour's Start has run
 * before a test begins. Statics the engine does not clear, such as PlayerPrefs,
 * TouchScreenKeyboard.visible and the FIREBASE_DATABASE variable, carry over between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using TMPro;
using Xunit;

// One class, as the tests share static state.
public class FormTests
{
    private readonly StringWriter output = new();
    private readonly FormManager form = Example.BuildScene();

    public FormTests()
    {
        Console.SetOut(output);
        Example.Frames(1);
    }

    private string Printed => output.ToString().Replace("Animator trigger: ", "");

    /// <summary>
    /// Polls for up to five seconds, since sign-in and database results print from background task
    /// continuations.
    /// </summary>
    private bool WaitFor(string pattern) => SpinWait.SpinUntil(() => Regex.IsMatch(Printed, pattern), 5000);

    [Fact]
    public void TheFormSlidesWithTheKeyboardAndOnceEachDelayHasPassed()
    {
        form.SlideInForm(0.5f);
        form.SlideOutForm(1f);
        // Eight frames are 0.4 s of engine time, before either delay has passed; four more reach
        // 0.6 s, past the 0.5 s slide-in delay.
        Example.Frames(8);
        Assert.Equal("", Printed);
        TouchScreenKeyboard.visible = true;
        Example.Frames(4);
        Assert.Equal("SlideUpMore\nSlideIn\n", Printed);
        TouchScreenKeyboard.visible = false;
        Example.Frames(10);
        form.FormAnim = null;
        form.SlideInForm(0.5f);
        Example.Frames(12);
        Assert.Equal("SlideUpMore\nSlideIn\nReturnNormal\nSlideOut\n", Printed);
    }

    [Fact]
    public void SubmitSavesSignsInAndRecordsTheCityOnlyWhenNoFieldIsEmpty()
    {
        TextMeshProUGUI[] fields = Example.Fields(form);
        for (int i = 0; i < fields.Length; i++)
        {
            // Field 2 holds only a space and a zero-width space, which TextManager.checkEmpty
            // counts as empty.
            fields[i].text = i == 2 ? " \u200B" : "f" + i;
        }
        form.list.value = 2;
        form.SubmitButton.onClick.Invoke();
        Assert.Equal(new[] { false, false, true, false, false }, fields.Select(field => field.GetComponent<TextManager>().Outliner.activeSelf));
        Assert.Equal("", Printed);

        fields[2].text = "f2";
        form.SubmitButton.onClick.Invoke();
        // Expects UserName to join the first and last names, and City to be option 2, Marseille.
        Assert.Equal("[UserName, f0 f1], [PhoneNumber, f2], [Street, f3], [City, Marseille], [Merchant, f4]", string.Join(", ", PlayerPrefs.values));
        Assert.Contains("User property Ville: Marseille", Printed);
        Assert.True(WaitFor("[0-9a-f-]{36}"));
    }

    [Fact]
    public void UserAgreementOpensTheStoredLinkOrLogsError()
    {
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE", "/nonexistent.json");
        form.UserAgreementButton.onClick.Invoke();
        Assert.True(WaitFor("ERROR"));
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "{}");
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE", file);
        form.UserAgreementButton.onClick.Invoke();
        // The file holds no UserAgreement key, so the snapshot's Value is null and a second ERROR
        // is expected.
        Assert.True(WaitFor("^ERROR\nERROR\n$"));
        File.WriteAllText(file, "{\"UserAgreement\": \"https://example.com/terms\"}");
        form.UserAgreementButton.onClick.Invoke();
        Assert.True(WaitFor("^ERROR\nERROR\n.*\nOpening link: https://example.com/terms\n$"));
    }
}
