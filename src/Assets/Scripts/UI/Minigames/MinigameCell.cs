/*
 * Menu cell for one minigame that opens it through MinigamesManager when its button is clicked.
 */
using Games;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
  
  public class MinigameCell : MonoBehaviour
  {
    public Text Title;
    public Image Icon;
    public Button OpenMinigameButton;
    public Image NewIcon;
    /// <summary>
    /// Index into MinigamesManager's descriptors, assigned by OpenMinigamesMenuUI when the cell is
    /// created.
    /// </summary>
    public int MinigameIndex;
    

    public void Awake()
    {
      OpenMinigameButton.onClick.AddListener(OpenMinigame);
    }

    private void OpenMinigame()
    {
      MinigamesManager.Instance.OpenMinigame(MinigameIndex);
    }
  }
}
