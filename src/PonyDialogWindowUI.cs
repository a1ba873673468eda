using System.Collections.Generic;
using UnityEngine;

using Ponies;

using SmartLocalization;

/// <summary>
/// The window for talking with one pony: a button for each phrase the player can say
/// (PlayerPhraseButtonUI), and the pony answers above its head through its dialog tree.
/// </summary>
public class PonyDialogWindowUI : MonoBehaviour
{
    public static PonyDialogWindowUI instance;

    /// <summary>
    /// The panel shown while a talk runs; a child of this object.
    /// </summary>
    public GameObject Window;

    public PlayerPhraseButtonUI PhraseButtonPrefab;

    /// <summary>
    /// The phrase buttons are put under it and slide to rows PhraseButtonsSpacing apart, the
    /// first at its origin.
    /// </summary>
    public Transform PhraseButtonsParent;
    private const float PhraseButtonsSpacing = 60f;

    /// <summary>
    /// The answer shows where the pony's random phrases do.
    /// </summary>
    private Vector3 answerOffset = new Vector3(0, 3, 0);

    private readonly List<PlayerPhraseButtonUI> phraseButtons = new List<PlayerPhraseButtonUI>();

    /// <summary>
    /// The pony being talked to; null while no talk runs.
    /// </summary>
    public Pony pony { get; private set; }

    private void Awake()
    {
        instance = this;
        Window.SetActive(false);
    }

    public void SetPony(Pony newPony)
    {
        pony = newPony;
    }

    public void BeginDialog()
    {
        Window.SetActive(true);
        SayAnswer(pony.dialogTree.Begin());
        ShowPhraseButtons();
    }

    /// <summary>
    /// Called by a phrase button with its phrase key.
    /// </summary>
    public void SayPhraseToPony(string phraseKey)
    {
        SayAnswer(pony.dialogTree.Answer(phraseKey));

        if (pony.dialogTree.Ended)
        {
            EndDialog();
        }
        else
        {
            ShowPhraseButtons();
        }
    }

    /// <summary>
    /// The ended pony's talk toggle is switched off too; the talk is already over when its
    /// OnDialogClick(false) runs.
    /// </summary>
    public void EndDialog()
    {
        RemovePhraseButtons();
        Window.SetActive(false);
        Pony endedPony = pony;
        pony = null;
        if (endedPony != null && endedPony.PonyPortrate != null)
        {
            endedPony.PonyPortrate.OpenPonyDialogToggle.isOn = false;
        }
    }

    private void SayAnswer(string answerKey)
    {
        PonyPhrasesUISpawner.instance.ShowPhrase(pony, LanguageManager.Instance.GetTextValue(answerKey), answerOffset);
    }

    private void ShowPhraseButtons()
    {
        RemovePhraseButtons();

        List<string> phraseKeys = pony.dialogTree.PlayerPhraseKeys;
        for (var i = 0; i < phraseKeys.Count; i++)
        {
            PlayerPhraseButtonUI button = Instantiate(PhraseButtonPrefab, PhraseButtonsParent);
            button.phraseKey = phraseKeys[i];
            button.UpdateText();
            button.targetPosition = new Vector2(0, -i * PhraseButtonsSpacing);
            phraseButtons.Add(button);
        }
    }

    private void RemovePhraseButtons()
    {
        foreach (PlayerPhraseButtonUI button in phraseButtons)
        {
            Destroy(button.gameObject);
        }

        phraseButtons.Clear();
    }
}
