// The start: builds the scene as Unity wires it and plays one session (arguments: see README.md).
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class Example
{
    /// <summary>
    /// Clears the engine's components and pending coroutines first, so each call starts from a
    /// fresh scene; since AddComponent runs Awake at once, FormManager's Awake, if it has one, runs
    /// before these fields are assigned.
    /// </summary>
    public static FormManager BuildScene()
    {
        Engine.Clear();
        GameObject formObject = new();
        FormManager form = formObject.AddComponent<FormManager>();
        form.FormAnim = formObject.AddComponent<Animator>();
        form.NameField = Field();
        form.LastNameField = Field();
        form.PhoneNumberField = Field();
        form.StreetField = Field();
        form.merchantField = Field();
        form.SubmitButton = new GameObject().AddComponent<Button>();
        form.UserAgreementButton = new GameObject().AddComponent<Button>();
        form.list = new GameObject().AddComponent<Dropdown>();
        // Index 2 picks Marseille, which the submit test expects as the City entry.
        form.list.options = new() { new("Paris"), new("Lyon"), new("Marseille") };
        new GameObject().AddComponent<AuthManager>();
        return form;
    }

    /// <summary>
    /// Main maps this fixed order onto args[0] to args[4], and the tests use it to address fields
    /// by index.
    /// </summary>
    public static TextMeshProUGUI[] Fields(FormManager form) =>
        new[] { form.NameField, form.LastNameField, form.PhoneNumberField, form.StreetField, form.merchantField };

    static TextMeshProUGUI Field()
    {
        GameObject field = new();
        field.AddComponent<TextManager>().Outliner = new GameObject();
        return field.AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Each frame advances engine time by 0.05 s, so 20 frames cover one second; the real 50 ms
    /// sleep gives background task continuations time to print.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(0.05f);
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// Needs six arguments, the five field texts then the dropdown index; fewer throw
    /// IndexOutOfRangeException, and a non-integer sixth throws FormatException.
    /// </summary>
    static void Main(string[] args)
    {
        FormManager form = BuildScene();
        TextMeshProUGUI[] fields = Fields(form);
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].text = args[i];
        }
        form.list.value = int.Parse(args[5]);

        FormManager._formManagerInstance.SlideInForm(0.5f);
        Frames(20);
        TouchScreenKeyboard.visible = true;
        Frames(3);
        TouchScreenKeyboard.visible = false;
        Frames(3);
        form.SubmitButton.onClick.Invoke();
        foreach (TextMeshProUGUI field in fields)
        {
            Console.WriteLine(field.text + " outlined: " + field.GetComponent<TextManager>().Outliner.activeSelf);
        }
        // Joining the dictionary prints each entry as [key, value].
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.values));
        form.UserAgreementButton.onClick.Invoke();
        form.SlideOutForm(0.5f);
        Frames(20);
    }
}
