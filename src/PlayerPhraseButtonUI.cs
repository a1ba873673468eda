/*
 * Dialog phrase button that sends its phraseKey to PonyDialogWindowUI when clicked, shows the
 * localized text for that key and eases toward targetPosition every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PlayerPhraseButtonUI : MonoBehaviour
{
	public string phraseKey;
	public RectTransform rtr;
	public Vector2 targetPosition;

	private Text textLabel;
	private Button button;

	private void Awake()
	{
		textLabel = GetComponentInChildren<Text>();
		button = GetComponent<Button>();
		// Awake overwrites rtr with this object's own RectTransform, replacing any value assigned
		// in the inspector.
		rtr = GetComponent<RectTransform>();
		button.onClick.AddListener(() =>
		{
			PonyDialogWindowUI.instance.SayPhraseToPony(phraseKey);
		});
	}

	private void Update()
	{
		// Each frame moves a 6*deltaTime fraction of the remaining distance; at 60 fps that is one
		// tenth, which gives an easing-out slide.
		rtr.anchoredPosition = Vector2.Lerp(rtr.anchoredPosition, targetPosition, 6 * Time.deltaTime);
	}

	public void UpdateText()
	{
		textLabel.text = LanguageManager.Instance.GetTextValue(phraseKey);
	}
}
