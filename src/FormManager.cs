/*
 * A Unity form that collects a user's first and last name, phone, street and merchant, plus a city
 * picked from a dropdown. On submit it checks that every text field is filled, saves the values to
 * PlayerPrefs, asks AuthManager to sign in anonymously and sets an analytics user property. Update
 * watches the on-screen keyboard and fires an animator trigger once each time it opens or closes.
 * SlideInForm and SlideOutForm fire their triggers after a delay, and the agreement button opens a
 * URL read from the Realtime Database.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Firebase.Database;
using UnityEngine.UI;
using Firebase;
using Firebase.Messaging;
using Firebase.Analytics;

public class FormManager : MonoBehaviour
{
    public TextMeshProUGUI NameField;
    public TextMeshProUGUI LastNameField;
    public TextMeshProUGUI PhoneNumberField;
    public TextMeshProUGUI StreetField;
    public TextMeshProUGUI merchantField;
    public Animator FormAnim;
    public Button SubmitButton;
    public Button UserAgreementButton;

    public Dropdown list;

    /// <summary>
    /// Holds the keyboard visibility seen on the previous frame, so each trigger fires once per
    /// change rather than every frame.
    /// </summary>
    private bool KeyboardFlag = false;
    public static FormManager _formManagerInstance;

    private void Awake()
    {
        // The last FormManager to run Awake is the one held in this static field.
        _formManagerInstance = this;
    }

    void Update()
    {
        if (TouchScreenKeyboard.visible)
        {
            if (!KeyboardFlag)
            {
                FormAnim.SetTrigger("SlideUpMore");
                KeyboardFlag = true;
            }
        }
        else
        {
            if (KeyboardFlag)
            {
                KeyboardFlag = false;
                FormAnim.SetTrigger("ReturnNormal");
            }
        }
    }

    private void Start()
    {
        // The field texts are read when the button is clicked, not when the listener is added, and
        // the two names are joined with one space.
        SubmitButton.onClick.AddListener(delegate { SubmitUserInfos(NameField.text + " " + LastNameField.text, PhoneNumberField.text, StreetField.text, merchantField.text); });
        UserAgreementButton.onClick.AddListener(delegate { retrieveAgreementLink(); });
    }

    void SubmitUserInfos(string _name, string _phoneNum, string _street, string _merch)
    {
        // A blank field stops the submit before anything is saved or any sign-in is requested.
        if (checkIfEmpty()) return;
        SaveLocal();
        AuthManager._authInstance.SignInAnonymously();
        // The city is taken from the dropdown's label, not from a text field.
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Ville", getDropDownListValue());
    }

    private void SaveLocal()
    {
        PlayerPrefs.SetString("UserName", NameField.text + " " + LastNameField.text);
        PlayerPrefs.SetString("PhoneNumber", PhoneNumberField.text);
        PlayerPrefs.SetString("Street", StreetField.text);
        PlayerPrefs.SetString("City", getDropDownListValue());
        PlayerPrefs.SetString("Merchant", merchantField.text);
    }

    public void SlideInForm(float _f)
    {
        // With no Animator assigned, no coroutine is started.
        if (FormAnim == null) return;
        StartCoroutine(SlideInDelay(_f));
    }

    public void SlideOutForm(float _t)
    {
        StartCoroutine(SlideOutDelay(_t));
    }

    IEnumerator SlideInDelay(float _d)
    {
        yield return new WaitForSeconds(_d);
        FormAnim.SetTrigger("SlideIn");
    }

    IEnumerator SlideOutDelay(float _f)
    {
        yield return new WaitForSeconds(_f);
        FormAnim.SetTrigger("SlideOut");
    }


    /// <summary>
    /// Returns true when at least one field is blank, and outlines each blank field while clearing
    /// the outline on filled ones, so all problems show in one pass. counter counts filled fields,
    /// while empty ends up reflecting only the last field checked.
    /// </summary>
    bool checkIfEmpty()
    {
        bool empty = true;
        int counter = 0;

        if (NameField.GetComponent<TextManager>().checkEmpty())
        {
            NameField.GetComponent<TextManager>().ActivateOutliner();
            empty = true;
        }
        else
        {
            NameField.GetComponent<TextManager>().DiactivateOutliner();
            empty = false;
            counter++;
        }

        if (LastNameField.GetComponent<TextManager>().checkEmpty())
        {
            LastNameField.GetComponent<TextManager>().ActivateOutliner();
            empty = true;
        }
        else
        {
            LastNameField.GetComponent<TextManager>().DiactivateOutliner();
            empty = false;
            counter++;
        }

        if (PhoneNumberField.GetComponent<TextManager>().checkEmpty())
        {
            PhoneNumberField.GetComponent<TextManager>().ActivateOutliner();
            empty = true;
        }
        else
        {
            PhoneNumberField.GetComponent<TextManager>().DiactivateOutliner();
            empty = false;
            counter++;
        }

        if (StreetField.GetComponent<TextManager>().checkEmpty())
        {
            StreetField.GetComponent<TextManager>().ActivateOutliner();
            empty = true;
        }
        else
        {
            StreetField.GetComponent<TextManager>().DiactivateOutliner();
            empty = false;
            counter++;
        }

        if (merchantField.GetComponent<TextManager>().checkEmpty())
        {
            merchantField.GetComponent<TextManager>().ActivateOutliner();
            empty = true;
        }
        else
        {
            merchantField.GetComponent<TextManager>().DiactivateOutliner();
            empty = false;
            counter++;
        }

        // counter reaches 5 only when all fields are filled. For example, four filled fields and a
        // blank merchant give counter 4 and empty true, so the method returns true.
        if (counter == 5 && !empty)
        {
            return false;
        }

        return true;
    }

    public void retrieveAgreementLink()
    {

        DatabaseReference dbref = FirebaseDatabase.DefaultInstance
            .GetReference("UserAgreement");

        dbref.GetValueAsync().ContinueWith(task => {
            // IsFaulted is tested first, so Result is never read on a failed task. A missing node
            // also only logs.
            if (task.IsFaulted || task.Result.Value == null)
            {
                Debug.Log("ERROR");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                Debug.Log(snapshot.Value.ToString());
                // The stored value's string form is used directly as the URL.
                Application.OpenURL(snapshot.Value.ToString());
            }
        });
    }

    string getDropDownListValue()
    {
        // With no dropdown assigned, the literal text "null" is saved as the city and sent to
        // analytics.
        if (list == null) return "null";

        // list.value is the selected option's index, and its label is returned.
        return list.options[list.value].text;
    }
}
