using UnityEngine;
using TMPro;

public class TextManager : MonoBehaviour
{
    public GameObject Outliner;

    public bool checkEmpty()
    {
        // TextMeshPro leaves a zero-width space in an empty input field.
        return string.IsNullOrWhiteSpace(GetComponent<TextMeshProUGUI>().text.Replace("\u200B", ""));
    }

    public void ActivateOutliner()
    {
        Outliner.SetActive(true);
    }

    public void DiactivateOutliner()
    {
        Outliner.SetActive(false);
    }
}
