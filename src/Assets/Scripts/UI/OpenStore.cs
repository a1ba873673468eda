/*
 * Opens PlayItemsWindow as a food or toy store, clearing the current selection first.
 */
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.ItemsWindows;
using UnityEngine;

namespace Assets.Scripts.UI
{

  public class OpenStore : MonoBehaviour
  {
    public void OpenFoodStore()
    {
      // The null-conditional call skips unselecting when nothing is selected.
      SelectedManager.Instance.Selected?.UnselectIgnoringAllowance();
      PlayItemsWindow.Instance.SetFoodType();
      PlayItemsWindow.Instance.OpenAsStore();
    }

    public void OpenToyStore()
    {
      SelectedManager.Instance.Selected?.UnselectIgnoringAllowance();
      PlayItemsWindow.Instance.SetToyType();
      PlayItemsWindow.Instance.OpenAsStore();
    }

  }
}
