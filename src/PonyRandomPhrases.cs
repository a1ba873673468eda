/*
 * Picks a localized phrase that matches a pony's Fun and shows it above the pony. Awake loads four
 * multi-line texts from LanguageManager and splits each on newlines into a pool. SpawnRandomPhrase
 * chooses a pool by Fun and a random line from it.
 */
using UnityEngine;

using Ponies;

using SmartLocalization;

public class PonyRandomPhrases : MonoBehaviour
{
    private Pony pony;

    private string[] phrases_laugh;
    private string[] phrases_normal;
    private string[] phrases_bad;
    private string[] phrases_crying;

    /// <summary>
    /// PonyPhrase adds this offset to the head position, so phrases appear 3 units above the head.
    /// </summary>
    private Vector3 offset = new Vector3(0,3,0);


    void Awake()
    {
        pony = GetComponent<Pony>();
        phrases_laugh = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_High").Split(new char[] { '\n' });
        phrases_normal = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_Normal").Split(new char[] { '\n' });
        phrases_bad = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_Low").Split(new char[] { '\n' });
        phrases_crying = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_Crying").Split(new char[] { '\n' });
    }


    public void SpawnRandomPhrase()
    {
        // No phrase is shown while the pony sleeps, is dead, or before the label spawner exists.
        if (PonyPhrasesUISpawner.instance == null || pony.ponyData.state == State.Sleep || pony.ponyData.state == State.Death)
        {
            return;
        }

        // The bands are: 8 and above laughs, 6 up to 8 normal, 3 up to 6 bad, below 3 crying. Fun
        // 5, for example, draws from the bad pool.
        if (pony.ponyData.Fun.CurrentValue >= 8)
        {
            // The int overload of Random.Range excludes the upper bound, so any line of the pool
            // can be picked.
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_laugh[Random.Range(0, phrases_laugh.Length)], offset);
        }
        else if (pony.ponyData.Fun.CurrentValue >= 6)
        {
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_normal[Random.Range(0, phrases_normal.Length)], offset);
        }
        else if (pony.ponyData.Fun.CurrentValue >= 3)
        {
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_bad[Random.Range(0, phrases_bad.Length)], offset);
        }
        else
        {
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_crying[Random.Range(0, phrases_crying.Length)], offset);
        }
    }
}
