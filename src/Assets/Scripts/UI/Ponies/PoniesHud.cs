/*
 * Pony portrait bar and pony dialogs. Start lays out one centred portrait per pony, links each
 * portrait and pony both ways, and puts every portrait's toggle in the container's ToggleGroup.
 * RebuildPortraits clears the bar and runs that layout again. The resurrection and paradise
 * questions are opened through their lerpers; the pony picked for paradise is held in Pony until
 * the confirm button buries it.
 */
using System.Collections.Generic;
using Assets.Scripts.Managers;
using Ponies;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Ponies
{
  using Pony = global::Ponies.Pony;
  public class PoniesHud : MonoBehaviour
  {
    public GameObject PonyPortraitPrefab;
    public Transform PonyPortrainsTransform;
    public float PortraitsOffsetX;
    public PonyHud PonyHud;
    public static PoniesHud Instance;
    public Lerper RessurectionLerper;
    public Lerper ParadiseLerper;
    public RessurectPonyRubyButton RessurectPonyRubyButton;
    public Button SendPonyToParadiseButton;
    /// <summary>
    /// The pony waiting for the paradise confirmation; it is cleared once buried.
    /// </summary>
    Pony Pony { get; set; }
    
    public void Awake()
    {
      Instance = this;
      SendPonyToParadiseButton.onClick.AddListener(OnSendPonyToParadiseClick);
    }

    private void OnSendPonyToParadiseClick()
    {
      Pony.Bury();
      Pony = null;
    }

    public void RebuildPortraits()
    {
      foreach (Pony pony in PoniesManager.Instance.Ponies)
      {
        // Every pony is flagged so its portrait location icon is updated after the rebuild.
        pony.UpdatePortraitLocationIcon = true;
      }
      
      foreach (Transform portrait in PonyPortrainsTransform)
      {
        Destroy(portrait.gameObject);
      }
      
     
      // The single-pony HUD is hidden, since the portrait it belonged to is destroyed.
      PonyHud.Lerper.Decrease();
      Start();
    }

    public void OpenRessurectionQuestion(Pony pony)
    {
      RessurectionLerper.Increase();
      RessurectPonyRubyButton.Pony = pony;
      // The lerper is handed over so the ruby button can close the same question window.
      RessurectPonyRubyButton.RessurectQuestionLerper = RessurectionLerper;
    }

    public void OpenSendPonyToParadiseQuestion(Pony pony)
    {
      ParadiseLerper.Increase();
      Pony = pony;
    }

    
    public void Start()
    {
      ToggleGroup toggleGroup = PonyPortrainsTransform.gameObject.GetComponent<ToggleGroup>();
      List<Pony> ponies = PoniesManager.Instance.Ponies;
      float currentPositionX;
      // Centres the row on x = 0. With PortraitsOffsetX 100, four ponies start at -150 (-150, -50,
      // 50, 150) and three start at -100 (-100, 0, 100). With zero ponies, the loop never runs.
      if (ponies.Count % 2 == 0)
      {
        currentPositionX = (ponies.Count / 2 - 1) * -PortraitsOffsetX - PortraitsOffsetX/2;
      }
      else
      {
        currentPositionX = (ponies.Count / 2) * -PortraitsOffsetX;    
      }

      for (int i = 0; i < ponies.Count; i++)
      {
        Pony pony = ponies[i];
        
        GameObject portraitObj = Instantiate(PonyPortraitPrefab.gameObject, PonyPortrainsTransform);
        PonyPortrait ponyPortrate = portraitObj.GetComponentInChildren<PonyPortrait>();
        ponyPortrate.Pony = pony;
        pony.PonyPortrate = ponyPortrate;
        ponyPortrate.PoniesHudUI = this;
        ponyPortrate.PonyHud = this.PonyHud;
        ponyPortrate.SetFacesColors();
        ponyPortrate.EnableFace();

        Vector3 position = portraitObj.transform.localPosition;
        position.x = currentPositionX;
        portraitObj.transform.localPosition = position;
        currentPositionX += PortraitsOffsetX;

        Toggle toggle = ponyPortrate.GetComponent<Toggle>();
        // Sharing the ToggleGroup lets at most one portrait toggle be on at a time.
        toggle.group = toggleGroup;
      }
    }
  }
}
