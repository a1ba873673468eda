/*
 * Builds the minigames menu at Start and opens or closes it through MinigamesMenuLerper. For each
 * title in MinigameTitles, a cell is created in MinigamesMenuWindow and linked to the
 * MinigamesManager descriptor that has that title. Awake publishes Instance and wires the open and
 * close buttons.
 */
using Games;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Minigames
{
  public class OpenMinigamesMenuUI : MonoBehaviour
    {
      public UnityEngine.UI.Button OpenMinigamesMenuButton;
      public Lerper MinigamesMenuLerper;
      public UnityEngine.UI.Button CloseMinigamesMenuButton;
      public GameObject MinigamesMenuWindow;
      public MinigameCell MinigameCellPrefab;
      public int ColumnNumber;
      public Vector2 DistanceBetweenCells;
      public string[] MinigameTitles;

      public static OpenMinigamesMenuUI Instance { get; private set; }
      
		public void Awake()
		{
			Instance = this;
			OpenMinigamesMenuButton.onClick.AddListener(OpenMinigamesMenu);
			CloseMinigamesMenuButton.onClick.AddListener(CloseMinigamesMenu);
		}
		
		public void Start()
		{
			var descriptors = MinigamesManager.Instance.Descriptors;

			for (int i = 0; i < MinigameTitles.Length; i++)
			{
				// If no descriptor matches the title, descriptorIndex stays 0, so the cell shows
				// and opens the first descriptor.
				int descriptorIndex = 0;
				for (int j = 0; j < descriptors.Count; j++)
				{
					if (descriptors[j].Title == MinigameTitles[i])
					{
						descriptorIndex = j;
						break;
					}
				}
				
				var minigameCell = Instantiate<MinigameCell>(MinigameCellPrefab, MinigamesMenuWindow.transform);
				// Cells sit along one line: with DistanceBetweenCells (0, -120), the third cell (i
				// = 2) lands at (0, -240).
				minigameCell.transform.localPosition = DistanceBetweenCells * i;
				minigameCell.MinigameIndex = descriptorIndex;

				var minigameDescriptor = descriptors[descriptorIndex];
				minigameCell.Icon.sprite = minigameDescriptor.Icon;
				minigameCell.Title.text = minigameDescriptor.Title;
				
				// NewIcon is only ever switched on here; for minigames that are not new, it keeps
				// the prefab's state.
				if (minigameDescriptor.IsNew)
				{
					minigameCell.NewIcon.gameObject.SetActive(true);
				}
			}
		}

		private void CloseMinigamesMenu()
		{
			MinigamesMenuLerper.Decrease();
		}

		public void OpenMinigamesMenu()
		{
			MinigamesMenuLerper.Increase();
		}
	}
}
