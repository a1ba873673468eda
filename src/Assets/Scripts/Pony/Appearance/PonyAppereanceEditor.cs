/*
 * Runs one editing session of a pony's appearance, in which the player steps through hairstyles
 * and nine accessory slots, recolors the hair and pays for the result. Begin records the pony's
 * starting hair color and ten appearance indices, copies them into the current indices, and
 * redraws every slot. Each Prev/Next handler moves one current index, applies it to the pony at
 * once, redraws that slot and then the total. A slot is charged only while its price text is
 * active, and CalculatePrice reads that flag, so each slot's UI update must run before the total
 * is recomputed. End either puts the starting values back on the pony, or writes the current
 * values into ponyData and deducts the total; it then returns the camera, flying and game state to
 * play.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Pony.Appearance;
using Ponies.Appearance;

namespace Assets.Scripts.Pony.Appearance
{
    /// <summary>
    /// Scene singleton driven by buttons; no handler is guarded against a null Pony, so Begin must
    /// run before the buttons are used.
    /// </summary>
    public class PonyAppereanceEditor : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake; any later instance destroys its own GameObject.
        /// </summary>
        public static PonyAppereanceEditor Instance;
        /// <summary>
        /// Null before the first Begin and after each End, so it is non-null only during a session.
        /// </summary>
        public Ponies.Pony Pony { get; private set; }

        /// <summary>
        /// Flat charge for a hair color change; CalculatePrice adds it as is, without PricePercent.
        /// </summary>
        public int ChangeHairColorPrice;
        public HSLColorPicker ColorPicker;
        /// <summary>
        /// Multiplier applied to every item price, with the product truncated by an int cast, e.g.
        /// a price of 99 at 0.5 gives 49.5 and is charged as 49.
        /// </summary>
        public float PricePercent = 1;

        #region Variabled for saving starign values
        /// <summary>
        /// Snapshot taken in Begin; the hair color is compared against it to decide whether a color
        /// charge applies, and End(true) restores it.
        /// </summary>
        private Color beginHairColor;
        /// <summary>
        /// Begin captures each of these indices from ponyData; End(true) re-applies them and the UI
        /// updates compare against them to decide whether a slot is charged.
        /// </summary>
        private int beginHairIndex;
        private int beginCutieMarkIndex;
        private int beginHatIndex;
        private int beginGlassesIndex;
        private int beginNeckItemIndex;
        private int beginEarringIndex;
        private int beginChestItemIndex;
        private int beginHandItemIndex;
        private int beginLegItemIndex;
        private int beginFaceItemIndex;
        #endregion

        #region Variabled for handling current values
        /// <summary>
        /// Hair ranges over 0..Count-1, while every other slot also allows -1, which the UI treats
        /// as nothing worn; these values are what End(false) saves.
        /// </summary>
        private int currentHairIndex;
	    private int currentCutieMarkIndex;
	    private int currentHatIndex;
	    private int currentGlassesIndex;
	    private int currentNeckItemIndex;
	    private int currentEarringIndex;
	    private int currentChestItemIndex;
	    private int currentHandItemIndex;
	    private int currentLegItemIndex;
	    private int currentFaceItemIndex;
        #endregion

        #region UI Elements
        /// <summary>
        /// Hides the hair color charge and sets the picker back to the starting color.
        /// </summary>
        public Button RevertColorButton;
        /// <summary>
        /// Its active flag doubles as the record of whether the hair color charge is included in
        /// the total.
        /// </summary>
        public Text HairColorPrice;

        public Image HairImage;
        public Button PrevHairButton;
        public Button NextHairButton;
        /// <summary>
        /// Like every slot's price text, its activeSelf decides whether CalculatePrice charges that
        /// slot, so it is state as well as display.
        /// </summary>
        public Text HairPriceText;

        public Image CutieMarkImage;
        public Button PrevCutieMarkButton;
        public Button NextCutieMarkButton;
        public Text CutieMarkPriceText;

        public Image HatImage;
        public Button PrevHatButton;
        public Button NextHatButton;
        public Text HatPriceText;

        public Image GlassesImage;
        public Button PrevGlassesButton;
        public Button NextGlassesButton;
        public Text GlassesPriceText;

        public Image NeckItemsImage;
        public Button PrevNeckItemsButton;
        public Button NextNeckItemsButton;
        public Text NeckItemsPriceText;

        public Image EarringsImage;
        public Button PrevEarringsButton;
        public Button NextEarringsButton;
        public Text EarringsPriceText;

        public Image ChestItemImage;
        public Button PrevChestItemButton;
        public Button NextChestItemButton;
        public Text ChestItemPriceText;

        public Image HandItemImage;
        public Button PrevHandItemButton;
        public Button NextHandItemButton;
        public Text HandItemPriceText;

        public Image LegItemImage;
        public Button PrevLegItemButton;
        public Button NextLegItemButton;
        public Text LegItemPriceText;

        public Image FaceItemImage;
        public Button PrevFaceItemButton;
        public Button NextFaceItemButton;
        public Text FaceItemPriceText;


        /// <summary>
        /// Shows the sum from CalculatePrice, with its font switched when the player cannot afford
        /// it.
        /// </summary>
        public Text TotalPriceText;
        /// <summary>
        /// Commits the session; UpdateResultUI makes it non-interactable whenever the total exceeds
        /// the player's coins.
        /// </summary>
        public Button ApplyButton;
        /// <summary>
        /// Ends the session and restores the starting appearance.
        /// </summary>
        public Button DenyButton;
        #endregion

        /// <summary>
        /// Listeners are attached only on the instance that becomes Instance, so a duplicate that
        /// is being destroyed never handles a click.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // Each button is bound once for the component's lifetime; Begin and End only
                // change the data they work on.
                ApplyButton.onClick.AddListener(OnApplyButtonClick);
                DenyButton.onClick.AddListener(OnDenyButtonClick);
                PrevHairButton.onClick.AddListener(OnPrevHairButtonClick);
                NextHairButton.onClick.AddListener(OnNextHairButtonClick);
                PrevCutieMarkButton.onClick.AddListener(OnPrevCutieMarkButtonClick);
                NextCutieMarkButton.onClick.AddListener(OnNextCutieMarkButtonClick);
                PrevHatButton.onClick.AddListener(OnPrevHatButtonClick);
                NextHatButton.onClick.AddListener(OnNextHatButtonClick);
                PrevGlassesButton.onClick.AddListener(OnPrevGlassesButtonClick);
                NextGlassesButton.onClick.AddListener(OnNextGlassesButtonClick);
                PrevNeckItemsButton.onClick.AddListener(OnPrevNeckItemsButtonClick);
                NextNeckItemsButton.onClick.AddListener(OnNextNeckItemsButtonClick);
                PrevEarringsButton.onClick.AddListener(OnPrevEarringsButtonClick);
                NextEarringsButton.onClick.AddListener(OnNextEarringsButtonClick);
                PrevChestItemButton.onClick.AddListener(OnPrevChestItemButtonClick);
                NextChestItemButton.onClick.AddListener(OnNextChestItemButtonClick);
                PrevHandItemButton.onClick.AddListener(OnPrevHandItemButtonClick);
                NextHandItemButton.onClick.AddListener(OnNextHandItemButtonClick);
                PrevLegItemButton.onClick.AddListener(OnPrevLegItemButtonClick);
                NextLegItemButton.onClick.AddListener(OnNextLegItemButtonClick);
                PrevFaceItemButton.onClick.AddListener(OnPrevFaceItemButtonClick);
                NextFaceItemButton.onClick.AddListener(OnNextFaceItemButtonClick);
                RevertColorButton.onClick.AddListener(OnRevertColorButtonClick);
                // Color edits reach this component through the picker's event rather than a
                // button.
                ColorPicker.OnColorChange.AddListener(OnHairColorChange);
                // Written once here, so changing ChangeHairColorPrice at runtime does not update
                // this label, though CalculatePrice uses the new value.
                HairColorPrice.text = ChangeHairColorPrice.ToString() + "@";
            }
            else
            {
                // Keeps Instance pointing at the first editor.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Turns the color charge on the first time the picked color differs from the starting
        /// color.
        /// </summary>
        private void OnHairColorChange()
        {
            // Once the charge is visible, further color changes skip this block because the flat
            // price does not change; picking the starting color again leaves the charge on, and
            // only the revert button clears it.
            if (!HairColorPrice.gameObject.activeSelf && ColorPicker.Color != beginHairColor)
            {
                HairColorPrice.gameObject.SetActive(true);
                // Recomputes the total because the color charge has just been added.
                UpdateResultUI();
            }
        }

        /// <summary>
        /// Undoes a color edit and drops its charge from the total.
        /// </summary>
        private void OnRevertColorButtonClick()
        {
            ColorPicker.Color = beginHairColor;
            // Called after assigning Color so the picker acts on the value just set.
            ColorPicker.UpdateColor();
            // Hiding the label is what removes ChangeHairColorPrice from CalculatePrice, so it
            // must come before UpdateResultUI.
            HairColorPrice.gameObject.SetActive(false);
            UpdateResultUI();
        }

        /// <summary>
        /// No bounds check here; UpdateHairUI hides this button at index 0, which keeps the index
        /// from going below 0.
        /// </summary>
        private void OnPrevHairButtonClick()
        {
            currentHairIndex--;
            // The pony changes right away for preview; nothing is saved to ponyData until
            // End(false).
            Pony.SetHairstyle(currentHairIndex);
            // The slot update must come first because it sets the price text's active flag that
            // UpdateResultUI's CalculatePrice reads.
            UpdateHairUI();
            UpdateResultUI();
        }

        /// <summary>
        /// UpdateHairUI hides the Next button at Count-1, which bounds the index from above.
        /// </summary>
        private void OnNextHairButtonClick()
        {
            currentHairIndex++;
            Pony.SetHairstyle(currentHairIndex);
            UpdateHairUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 selects no cutie mark; UpdateCutieMarkUI hides Prev at -1.
        /// </summary>
        private void OnPrevCutieMarkButtonClick()
        {
            currentCutieMarkIndex--;
            Pony.SetCutieMark(currentCutieMarkIndex);
            UpdateCutieMarkUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next cutie mark and refreshes its preview and the total in the same order
        /// as the other handlers.
        /// </summary>
        private void OnNextCutieMarkButtonClick()
        {
            currentCutieMarkIndex++;
            Pony.SetCutieMark(currentCutieMarkIndex);
            UpdateCutieMarkUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 removes the hat; -1 is the lowest value the button allows.
        /// </summary>
        private void OnPrevHatButtonClick()
        {
            currentHatIndex--;
            Pony.SetHat(currentHatIndex);
            UpdateHatUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next hat; the Next button disappears at the last hat.
        /// </summary>
        private void OnNextHatButtonClick()
        {
            currentHatIndex++;
            Pony.SetHat(currentHatIndex);
            UpdateHatUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 removes the glasses.
        /// </summary>
        private void OnPrevGlassesButtonClick()
        {
            currentGlassesIndex--;
            Pony.SetGlasses(currentGlassesIndex);
            UpdateGlassesUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next glasses entry; bounded by the Next button being hidden at the end.
        /// </summary>
        private void OnNextGlassesButtonClick()
        {
            currentGlassesIndex++;
            Pony.SetGlasses(currentGlassesIndex);
            UpdateGlassesUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 leaves the neck slot empty.
        /// </summary>
        private void OnPrevNeckItemsButtonClick()
        {
            currentNeckItemIndex--;
            Pony.SetNeckItem(currentNeckItemIndex);
            UpdateNeckItemsUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next neck item; the same index is used for the pony, the preview and the
        /// price.
        /// </summary>
        private void OnNextNeckItemsButtonClick()
        {
            currentNeckItemIndex++;
            Pony.SetNeckItem(currentNeckItemIndex);
            UpdateNeckItemsUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 leaves the earring slot empty.
        /// </summary>
        private void OnPrevEarringsButtonClick()
        {
            currentEarringIndex--;
            Pony.SetEarring(currentEarringIndex);
            UpdateEarringsUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next earring and recalculates the total.
        /// </summary>
        private void OnNextEarringsButtonClick()
        {
            currentEarringIndex++;
            Pony.SetEarring(currentEarringIndex);
            UpdateEarringsUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 leaves the chest slot empty.
        /// </summary>
        private void OnPrevChestItemButtonClick()
        {
            currentChestItemIndex--;
            Pony.SetChestItem(currentChestItemIndex);
            UpdateChestItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next chest item and recalculates the total.
        /// </summary>
        private void OnNextChestItemButtonClick()
        {
            currentChestItemIndex++;
            Pony.SetChestItem(currentChestItemIndex);
            UpdateChestItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 leaves the hand slot empty.
        /// </summary>
        private void OnPrevHandItemButtonClick()
        {
            currentHandItemIndex--;
            Pony.SetHandItem(currentHandItemIndex);
            UpdateHandItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next hand item and recalculates the total.
        /// </summary>
        private void OnNextHandItemButtonClick()
        {
            currentHandItemIndex++;
            Pony.SetHandItem(currentHandItemIndex);
            UpdateHandItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 leaves the leg slot empty.
        /// </summary>
        private void OnPrevLegItemButtonClick()
        {
            currentLegItemIndex--;
            Pony.SetLegItem(currentLegItemIndex);
            UpdateLegItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next leg item and recalculates the total.
        /// </summary>
        private void OnNextLegItemButtonClick()
        {
            currentLegItemIndex++;
            Pony.SetLegItem(currentLegItemIndex);
            UpdateLegItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Stepping down to -1 leaves the face slot empty.
        /// </summary>
        private void OnPrevFaceItemButtonClick()
        {
            currentFaceItemIndex--;
            Pony.SetFaceItem(currentFaceItemIndex);
            UpdateFaceItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Moves to the next face item and recalculates the total.
        /// </summary>
        private void OnNextFaceItemButtonClick()
        {
            currentFaceItemIndex++;
            Pony.SetFaceItem(currentFaceItemIndex);
            UpdateFaceItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// false means keep the edits: save them and charge for them.
        /// </summary>
        private void OnApplyButtonClick()
        {
            End(false);
        }

        /// <summary>
        /// true means discard the edits and put back the starting appearance.
        /// </summary>
        private void OnDenyButtonClick()
        {
            End(true);
        }

        /// <summary>
        /// Starts a session for the given pony: switches the game state, pins the camera on the
        /// pony, records the starting look and draws every slot.
        /// </summary>
        public void Begin(Ponies.Pony pony)
        {
            this.Pony = pony;
            // The state switch is skipped when no GameStateManager exists, so the editor still
            // opens without one.
            if (GameStateManager.Instance != null)
                GameStateManager.Instance.State = GameStateManager.States.PonyAppereanceEdit;
            
            //Fix to drop fly issues
            this.Pony.CanFly = false;

            //Fix to camera moving
            var camera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
            camera.MouseInputEnabled = false;
            // Only x is replaced, so the camera pans horizontally to the pony and keeps its height
            // and depth.
            Vector3 position = camera.transform.position;
            position.x = this.Pony.Position.x;
            camera.MoveTo(position);

            // Zoom is raised to index 2 only when it is below that; a higher zoom is left as it
            // is.
            if (Managers.CameraZoomer.Instance.ZoomIndex < 2)
                Managers.CameraZoomer.Instance.SetZoom(2);

            // The hair bundle is both the source of the starting color and the object the picker
            // recolors.
            var hairbundle = pony.GetHairBundle();

            beginHairColor = hairbundle.Color;
            // Indices come from ponyData, not from what is on screen, so the snapshot matches the
            // saved appearance.
            beginHairIndex = pony.ponyData.HairstyleIndex;
            beginCutieMarkIndex = pony.ponyData.CutieMarkIndex;
            beginHatIndex = pony.ponyData.HatIndex;
            beginGlassesIndex = pony.ponyData.GlassesIndex;
            beginNeckItemIndex = pony.ponyData.NeckIndex;
            beginEarringIndex = pony.ponyData.EarringIndex;
            beginChestItemIndex = pony.ponyData.ChestItemIndex;
            beginHandItemIndex = pony.ponyData.HandItemIndex;
            beginLegItemIndex = pony.ponyData.LegItemIndex;
            beginFaceItemIndex = pony.ponyData.FaceItemIndex;
            
            // Current values start equal to the snapshot, so no slot is charged until the player
            // changes something.
            currentHairIndex = beginHairIndex;
            currentCutieMarkIndex = beginCutieMarkIndex;
            currentHatIndex = beginHatIndex;
            currentGlassesIndex = beginGlassesIndex;
            currentNeckItemIndex = beginNeckItemIndex;
            currentEarringIndex = beginEarringIndex;
            currentChestItemIndex = beginChestItemIndex;
            currentHandItemIndex = beginHandItemIndex;
            currentLegItemIndex = beginLegItemIndex;
            currentFaceItemIndex = beginFaceItemIndex;

            // The picker is bound to the bundle before its color is set, so the color it shows
            // belongs to this pony.
            ColorPicker.ColorizableObject = hairbundle;
            ColorPicker.Color = beginHairColor;
            
            // Resets the color charge left over from a previous session; OnHairColorChange turns
            // it on again only after a real change.
            HairColorPrice.gameObject.SetActive(false);
            // Every slot is redrawn before the total so each price text's active flag reflects
            // this pony when CalculatePrice runs.
            UpdateHairUI();
            UpdateCutieMarkUI();
            UpdateHatUI();
            UpdateGlassesUI();
            UpdateNeckItemsUI();
            UpdateEarringsUI();
            UpdateChestItemUI();
            UpdateHandItemUI();
            UpdateLegItemUI();
            UpdateFaceItemUI();
            UpdateResultUI();
        }

        /// <summary>
        /// Redraws the hair slot: preview, price text, whether the price is charged, and which
        /// arrows are shown.
        /// </summary>
        private void UpdateHairUI()
        {
            // Indexes directly, with no -1 case, because hair is always set.
            var hair = AppearanceManager.Instance.Hairstyles[currentHairIndex];
            // The preview always uses the sprite at position 1 of the hairstyle's sprite list.
            HairImage.sprite = hair.HairStyleSprites[1];
            // Shows the scaled price even when hidden, e.g. Price 200 at PricePercent 0.75 reads
            // "150@".
            HairPriceText.text = ((int)(hair.Price * PricePercent)).ToString() + "@";
            
            // The price is shown, and so charged, only when the hairstyle differs from the
            // starting one; returning to the start removes the charge.
            if(currentHairIndex != beginHairIndex)
                HairPriceText.gameObject.SetActive(true);
            else HairPriceText.gameObject.SetActive(false);

            // Arrow visibility keeps the index in range, e.g. with 5 hairstyles Prev is hidden at
            // 0, Next at 4, and both are shown for 1 to 3.
            if (currentHairIndex == 0)
            {
                PrevHairButton.gameObject.SetActive(false);
                NextHairButton.gameObject.SetActive(true);
            }
            else if (currentHairIndex == AppearanceManager.Instance.Hairstyles.Count - 1)
            {
                PrevHairButton.gameObject.SetActive(true);
                NextHairButton.gameObject.SetActive(false);
            }
            else
            {
                PrevHairButton.gameObject.SetActive(true);
                NextHairButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same steps as the hair slot, except a negative index means no cutie mark: the image and
        /// price are hidden.
        /// </summary>
        private void UpdateCutieMarkUI()
        {
            // Only valid indices reach the list lookup; -1 skips it.
            if (currentCutieMarkIndex >= 0) {
                var cutieMark = AppearanceManager.Instance.CutieMarks[currentCutieMarkIndex];
                CutieMarkImage.sprite = cutieMark.MarkSprite;
                CutieMarkPriceText.text = ((int)(cutieMark.Price * PricePercent)).ToString() + "@";
                CutieMarkImage.gameObject.SetActive(true);

                // Charged only when the mark differs from the starting one, so going from a mark
                // to -1 costs nothing.
                if (currentCutieMarkIndex != beginCutieMarkIndex)
                    CutieMarkPriceText.gameObject.SetActive(true);
                else CutieMarkPriceText.gameObject.SetActive(false);
            } else
            {
                CutieMarkImage.gameObject.SetActive(false);
                CutieMarkPriceText.gameObject.SetActive(false);
            }

            // The range is -1..Count-1, so Prev disappears at -1 rather than at 0.
            if (currentCutieMarkIndex == -1)
            {
                PrevCutieMarkButton.gameObject.SetActive(false);
                NextCutieMarkButton.gameObject.SetActive(true);
            }
            else if (currentCutieMarkIndex == AppearanceManager.Instance.CutieMarks.Count - 1)
            {
                PrevCutieMarkButton.gameObject.SetActive(true);
                NextCutieMarkButton.gameObject.SetActive(false);
            }
            else
            {
                PrevCutieMarkButton.gameObject.SetActive(true);
                NextCutieMarkButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the hat slot; -1 hides the hat preview and its charge.
        /// </summary>
        private void UpdateHatUI()
        {
            if (currentHatIndex >= 0)
            {
                var hat = AppearanceManager.Instance.Hats[currentHatIndex];
                // Hat previews use HatSprite.
                HatImage.sprite = hat.HatSprite;
                HatPriceText.text = ((int)(hat.Price * PricePercent)).ToString() + "@";
                HatImage.gameObject.SetActive(true);

                // Charged only when the hat differs from the starting one.
                if (currentHatIndex != beginHatIndex)
                    HatPriceText.gameObject.SetActive(true);
                else HatPriceText.gameObject.SetActive(false);
            } else
            {
                HatImage.gameObject.SetActive(false);
                HatPriceText.gameObject.SetActive(false);
            }
            // Arrows bound the index to -1..Count-1, e.g. with 3 hats Prev is hidden at -1 and
            // Next at 2.
            if (currentHatIndex == -1)
            {
                PrevHatButton.gameObject.SetActive(false);
                NextHatButton.gameObject.SetActive(true);
            }
            else if (currentHatIndex == AppearanceManager.Instance.Hats.Count - 1)
            {
                PrevHatButton.gameObject.SetActive(true);
                NextHatButton.gameObject.SetActive(false);
            }
            else
            {
                PrevHatButton.gameObject.SetActive(true);
                NextHatButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the glasses slot; -1 means none, so nothing is shown or charged.
        /// </summary>
        private void UpdateGlassesUI()
        {
            if (currentGlassesIndex >= 0)
            {
                var glass = AppearanceManager.Instance.Glasses[currentGlassesIndex];
                // Glasses previews use GlassSprite.
                GlassesImage.sprite = glass.GlassSprite;
                GlassesPriceText.text = ((int)(glass.Price * PricePercent)).ToString() + "@";
                GlassesImage.gameObject.SetActive(true);

                // Charged only when different from the starting glasses.
                if (currentGlassesIndex != beginGlassesIndex)
                    GlassesPriceText.gameObject.SetActive(true);
                else GlassesPriceText.gameObject.SetActive(false);
            } else
            {
                GlassesImage.gameObject.SetActive(false);
                GlassesPriceText.gameObject.SetActive(false);
            }
            // Prev is hidden at -1 and Next at the last entry, keeping the index within
            // -1..Count-1.
            if (currentGlassesIndex == -1)
            {
                PrevGlassesButton.gameObject.SetActive(false);
                NextGlassesButton.gameObject.SetActive(true);
            }
            else if (currentGlassesIndex == AppearanceManager.Instance.Glasses.Count - 1)
            {
                PrevGlassesButton.gameObject.SetActive(true);
                NextGlassesButton.gameObject.SetActive(false);
            }
            else
            {
                PrevGlassesButton.gameObject.SetActive(true);
                NextGlassesButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the neck slot; -1 hides the preview and charge.
        /// </summary>
        private void UpdateNeckItemsUI()
        {
            if (currentNeckItemIndex >= 0)
            {
                var neck = AppearanceManager.Instance.NeckItems[currentNeckItemIndex];
                // Neck items use their Sprite field for the preview.
                NeckItemsImage.sprite = neck.Sprite;
                NeckItemsPriceText.text = ((int)(neck.Price * PricePercent)).ToString() + "@";
                NeckItemsImage.gameObject.SetActive(true);

                // Charged only when different from the starting neck item.
                if (currentNeckItemIndex != beginNeckItemIndex)
                    NeckItemsPriceText.gameObject.SetActive(true);
                else NeckItemsPriceText.gameObject.SetActive(false);
            }
            else
            {
                NeckItemsImage.gameObject.SetActive(false);
                NeckItemsPriceText.gameObject.SetActive(false);
            }
            // Arrows limit the index to -1..Count-1.
            if (currentNeckItemIndex == -1)
            {
                PrevNeckItemsButton.gameObject.SetActive(false);
                NextNeckItemsButton.gameObject.SetActive(true);
            }
            else if (currentNeckItemIndex == AppearanceManager.Instance.NeckItems.Count - 1)
            {
                PrevNeckItemsButton.gameObject.SetActive(true);
                NextNeckItemsButton.gameObject.SetActive(false);
            }
            else
            {
                PrevNeckItemsButton.gameObject.SetActive(true);
                NextNeckItemsButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the earring slot; -1 hides the preview and charge.
        /// </summary>
        private void UpdateEarringsUI()
        {
            if (currentEarringIndex >= 0)
            {
                var earring = AppearanceManager.Instance.Earrings[currentEarringIndex];
                // Earrings use their Sprite field for the preview.
                EarringsImage.sprite = earring.Sprite;
                EarringsPriceText.text = ((int)(earring.Price * PricePercent)).ToString() + "@";
                EarringsImage.gameObject.SetActive(true);

                // Charged only when different from the starting earring.
                if (currentEarringIndex != beginEarringIndex)
                    EarringsPriceText.gameObject.SetActive(true);
                else EarringsPriceText.gameObject.SetActive(false);
            }
            else
            {
                EarringsImage.gameObject.SetActive(false);
                EarringsPriceText.gameObject.SetActive(false);
            }
            // Arrows limit the index to -1..Count-1.
            if (currentEarringIndex == -1)
            {
                PrevEarringsButton.gameObject.SetActive(false);
                NextEarringsButton.gameObject.SetActive(true);
            }
            else if (currentEarringIndex == AppearanceManager.Instance.Earrings.Count - 1)
            {
                PrevEarringsButton.gameObject.SetActive(true);
                NextEarringsButton.gameObject.SetActive(false);
            }
            else
            {
                PrevEarringsButton.gameObject.SetActive(true);
                NextEarringsButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the chest slot; -1 hides the preview and charge.
        /// </summary>
        private void UpdateChestItemUI()
        {
            if (currentChestItemIndex >= 0)
            {
                var chestItem = AppearanceManager.Instance.ChestItems[currentChestItemIndex];
                // Chest items are previewed with BodySprite, unlike most slots, which use Sprite.
                ChestItemImage.sprite = chestItem.BodySprite;
                ChestItemPriceText.text = ((int)(chestItem.Price * PricePercent)).ToString() + "@";
                ChestItemImage.gameObject.SetActive(true);

                // Charged only when different from the starting chest item.
                if (currentChestItemIndex != beginChestItemIndex)
                    ChestItemPriceText.gameObject.SetActive(true);
                else ChestItemPriceText.gameObject.SetActive(false);
            }
            else
            {
                ChestItemImage.gameObject.SetActive(false);
                ChestItemPriceText.gameObject.SetActive(false);
            }
            // Arrows limit the index to -1..Count-1.
            if (currentChestItemIndex == -1)
            {
                PrevChestItemButton.gameObject.SetActive(false);
                NextChestItemButton.gameObject.SetActive(true);
            }
            else if (currentChestItemIndex == AppearanceManager.Instance.ChestItems.Count - 1)
            {
                PrevChestItemButton.gameObject.SetActive(true);
                NextChestItemButton.gameObject.SetActive(false);
            }
            else
            {
                PrevChestItemButton.gameObject.SetActive(true);
                NextChestItemButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the hand slot; -1 hides the preview and charge.
        /// </summary>
        private void UpdateHandItemUI()
        {
            if (currentHandItemIndex >= 0)
            {
                var handItem = AppearanceManager.Instance.HandItems[currentHandItemIndex];
                // Hand items use their Sprite field for the preview.
                HandItemImage.sprite = handItem.Sprite;
                HandItemPriceText.text = ((int)(handItem.Price * PricePercent)).ToString() + "@";
                HandItemImage.gameObject.SetActive(true);

                // Charged only when different from the starting hand item.
                if (currentHandItemIndex != beginHandItemIndex)
                    HandItemPriceText.gameObject.SetActive(true);
                else HandItemPriceText.gameObject.SetActive(false);
            }
            else
            {
                HandItemImage.gameObject.SetActive(false);
                HandItemPriceText.gameObject.SetActive(false);
            }
            // Arrows limit the index to -1..Count-1.
            if (currentHandItemIndex == -1)
            {
                PrevHandItemButton.gameObject.SetActive(false);
                NextHandItemButton.gameObject.SetActive(true);
            }
            else if (currentHandItemIndex == AppearanceManager.Instance.HandItems.Count - 1)
            {
                PrevHandItemButton.gameObject.SetActive(true);
                NextHandItemButton.gameObject.SetActive(false);
            }
            else
            {
                PrevHandItemButton.gameObject.SetActive(true);
                NextHandItemButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the leg slot; -1 hides the preview and charge.
        /// </summary>
        private void UpdateLegItemUI()
        {
            if (currentLegItemIndex >= 0)
            {
                var legItem = AppearanceManager.Instance.LegItems[currentLegItemIndex];
                // Leg items use their Sprite field for the preview.
                LegItemImage.sprite = legItem.Sprite;
                LegItemPriceText.text = ((int)(legItem.Price * PricePercent)).ToString() + "@";
                LegItemImage.gameObject.SetActive(true);

                // Charged only when different from the starting leg item.
                if (currentLegItemIndex != beginLegItemIndex)
                    LegItemPriceText.gameObject.SetActive(true);
                else LegItemPriceText.gameObject.SetActive(false);
            }
            else
            {
                LegItemImage.gameObject.SetActive(false);
                LegItemPriceText.gameObject.SetActive(false);
            }

            // Arrows limit the index to -1..Count-1.
            if (currentLegItemIndex == -1)
            {
                PrevLegItemButton.gameObject.SetActive(false);
                NextLegItemButton.gameObject.SetActive(true);
            }
            else if (currentLegItemIndex == AppearanceManager.Instance.LegItems.Count - 1)
            {
                PrevLegItemButton.gameObject.SetActive(true);
                NextLegItemButton.gameObject.SetActive(false);
            }
            else
            {
                PrevLegItemButton.gameObject.SetActive(true);
                NextLegItemButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Refreshes the face slot; -1 hides the preview and charge.
        /// </summary>
        private void UpdateFaceItemUI()
        {
            if (currentFaceItemIndex >= 0)
            {
                var faceItem = AppearanceManager.Instance.FaceItems[currentFaceItemIndex];
                // Face items use their Sprite field for the preview.
                FaceItemImage.sprite = faceItem.Sprite;
                FaceItemPriceText.text = ((int)(faceItem.Price * PricePercent)).ToString() + "@";
                FaceItemImage.gameObject.SetActive(true);

                // Charged only when different from the starting face item.
                if (currentFaceItemIndex != beginFaceItemIndex)
                    FaceItemPriceText.gameObject.SetActive(true);
                else FaceItemPriceText.gameObject.SetActive(false);
            }
            else
            {
                FaceItemImage.gameObject.SetActive(false);
                FaceItemPriceText.gameObject.SetActive(false);
            }

            // Arrows limit the index to -1..Count-1.
            if (currentFaceItemIndex == -1)
            {
                PrevFaceItemButton.gameObject.SetActive(false);
                NextFaceItemButton.gameObject.SetActive(true);
            }
            else if (currentFaceItemIndex == AppearanceManager.Instance.FaceItems.Count - 1)
            {
                PrevFaceItemButton.gameObject.SetActive(true);
                NextFaceItemButton.gameObject.SetActive(false);
            }
            else
            {
                PrevFaceItemButton.gameObject.SetActive(true);
                NextFaceItemButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Recomputes the total after any change and gates Apply on whether the player can pay it.
        /// </summary>
        private void UpdateResultUI()
        {
            int price = CalculatePrice();
            // e.g. a total of 120 against 100 coins gives canBuy false, so Apply is disabled.
            bool canBuy = MasterOfCoin.Instance.CoinEnough(price);

            TotalPriceText.text = price.ToString() + "@";
            ApplyButton.interactable = canBuy;
            // The argument is true when the player cannot afford the total, so the label switches
            // font only in that case.
            TotalPriceText.GetComponent<TextFontSwitcher>().SetFont(!canBuy);
        }

        /// <summary>
        /// Sums the charges for whatever the player has changed, using each price text's active
        /// flag to decide what is included.
        /// </summary>
        private int CalculatePrice()
        {
            // With nothing changed every flag is off and the total is 0, so Apply stays enabled
            // even with no coins.
            int value = 0;
            // The color charge is flat and is added without PricePercent.
            if (HairColorPrice.gameObject.activeSelf) value += ChangeHairColorPrice;
            // Each slot is scaled and truncated separately, e.g. two items priced 25 at 0.5 add 12
            // + 12 = 24, not 25.
            if (HairPriceText.gameObject.activeSelf)
                try // Try to catch exception, because of possible errors in AppearanceManager
                {
                    value += (int)(AppearanceManager.Instance.Hairstyles[currentHairIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the index into 0..Count-1, e.g. 7 with 5 hairstyles becomes 4, and
                    // stores it back, so a later End(false) saves the clamped value; the pony and
                    // slot UI are not redrawn here.
                    if(currentHairIndex < 0)
                        currentHairIndex = 0;
                    else if (currentHairIndex >= AppearanceManager.Instance.Hairstyles.Count)
                        currentHairIndex = AppearanceManager.Instance.Hairstyles.Count - 1;
                    // Prices the clamped entry in place of the failed lookup.
                    value += (int)(AppearanceManager.Instance.Hairstyles[currentHairIndex].Price * PricePercent);
                }
            // Charged only while the cutie mark's price text is active, which UpdateCutieMarkUI
            // sets only for a changed, non-negative index.
            if (CutieMarkPriceText.gameObject.activeSelf)
                try
                {
                     value += (int)(AppearanceManager.Instance.CutieMarks[currentCutieMarkIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // The clamp floor is 0 even though this slot otherwise allows -1.
                    if (currentCutieMarkIndex < 0)
                        currentCutieMarkIndex = 0;
                    else if (currentCutieMarkIndex >= AppearanceManager.Instance.CutieMarks.Count)
                        currentCutieMarkIndex = AppearanceManager.Instance.CutieMarks.Count - 1;
                    value += (int)(AppearanceManager.Instance.CutieMarks[currentCutieMarkIndex].Price * PricePercent);
                }
            // Hat charge, added only when its price text is active.
            if (HatPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.Hats[currentHatIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Same clamp-and-store as hair: the corrected index replaces the current hat
                    // index.
                    if (currentHatIndex < 0)
                        currentHatIndex = 0;
                    else if (currentHatIndex >= AppearanceManager.Instance.Hats.Count)
                        currentHatIndex = AppearanceManager.Instance.Hats.Count - 1;
                    value += (int)(AppearanceManager.Instance.Hats[currentHatIndex].Price * PricePercent);
                }
            // Glasses charge, added only when its price text is active.
            if (GlassesPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.Glasses[currentGlassesIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the glasses index and stores it back before pricing again.
                    if (currentGlassesIndex < 0)
                        currentGlassesIndex = 0;
                    else if (currentGlassesIndex >= AppearanceManager.Instance.Glasses.Count)
                        currentGlassesIndex = AppearanceManager.Instance.Glasses.Count - 1;
                    value += (int)(AppearanceManager.Instance.Glasses[currentGlassesIndex].Price * PricePercent);
                }
            // Neck item charge, added only when its price text is active.
            if (NeckItemsPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.NeckItems[currentNeckItemIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the neck index and stores it back before pricing again.
                    if (currentNeckItemIndex < 0)
                        currentNeckItemIndex = 0;
                    else if (currentNeckItemIndex >= AppearanceManager.Instance.NeckItems.Count)
                        currentNeckItemIndex = AppearanceManager.Instance.NeckItems.Count - 1;
                    value += (int)(AppearanceManager.Instance.NeckItems[currentNeckItemIndex].Price * PricePercent);
                }
            // Earring charge, added only when its price text is active.
            if (EarringsPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.Earrings[currentEarringIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the earring index and stores it back before pricing again.
                    if (currentEarringIndex < 0)
                        currentEarringIndex = 0;
                    else if (currentEarringIndex >= AppearanceManager.Instance.Earrings.Count)
                        currentEarringIndex = AppearanceManager.Instance.Earrings.Count - 1;
                    value += (int)(AppearanceManager.Instance.Earrings[currentEarringIndex].Price * PricePercent);
                }
            // Chest item charge, added only when its price text is active.
            if (ChestItemPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.ChestItems[currentChestItemIndex].Price * PricePercent);
                }catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the chest index and stores it back before pricing again.
                    if (currentChestItemIndex < 0)
                        currentChestItemIndex = 0;
                    else if (currentChestItemIndex >= AppearanceManager.Instance.ChestItems.Count)
                        currentChestItemIndex = AppearanceManager.Instance.ChestItems.Count - 1;
                    value += (int)(AppearanceManager.Instance.ChestItems[currentChestItemIndex].Price * PricePercent);
                }
            // Hand item charge, added only when its price text is active.
            if (HandItemPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.HandItems[currentHandItemIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the hand index and stores it back before pricing again.
                    if (currentHandItemIndex < 0)
                        currentHandItemIndex = 0;
                    else if (currentHandItemIndex >= AppearanceManager.Instance.HandItems.Count)
                        currentHandItemIndex = AppearanceManager.Instance.HandItems.Count - 1;
                    value += (int)(AppearanceManager.Instance.HandItems[currentHandItemIndex].Price * PricePercent);
                }
            // Leg item charge, added only when its price text is active.
            if (LegItemPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.LegItems[currentLegItemIndex].Price * PricePercent);
                } catch (ArgumentOutOfRangeException ex)
                {
                    // Clamps the leg index and stores it back before pricing again.
                    if (currentLegItemIndex < 0)
                        currentLegItemIndex = 0;
                    else if (currentLegItemIndex >= AppearanceManager.Instance.LegItems.Count)
                        currentLegItemIndex = AppearanceManager.Instance.LegItems.Count - 1;
                    value += (int)(AppearanceManager.Instance.LegItems[currentLegItemIndex].Price * PricePercent);
                }
            // Face item charge, added only when its price text is active.
            if (FaceItemPriceText.gameObject.activeSelf)
                try
                {
                    value += (int)(AppearanceManager.Instance.FaceItems[currentFaceItemIndex].Price * PricePercent);
                }catch(ArgumentOutOfRangeException ex)
                {
                    // Clamps the face index and stores it back before pricing again.
                    if (currentFaceItemIndex < 0)
                        currentFaceItemIndex = 0;
                    else if (currentFaceItemIndex >= AppearanceManager.Instance.FaceItems.Count)
                        currentFaceItemIndex = AppearanceManager.Instance.FaceItems.Count - 1;
                    value += (int)(AppearanceManager.Instance.FaceItems[currentFaceItemIndex].Price * PricePercent);
                }
            // e.g. a changed color at 30, a new hairstyle at 200 and a new hat at 50 with
            // PricePercent 1 give 280.
            return value;
        }

        /// <summary>
        /// Closes the session; true restores the snapshot, false saves and charges. This method
        /// does not check coins, so affordability relies on Apply being disabled in UpdateResultUI.
        /// </summary>
        public void End(bool restoreProperties)
        {
            if (restoreProperties)
            {
                // Only the hair bundle's color is reset; the picker's own Color is reset the next
                // time Begin runs.
                ColorPicker.ColorizableObject.Color = beginHairColor;

                // Re-applies each starting index, undoing every live preview change made by the
                // step handlers.
                Pony.SetHairstyle(beginHairIndex);
                Pony.SetCutieMark(beginCutieMarkIndex);
                Pony.SetHat(beginHatIndex);
                Pony.SetGlasses(beginGlassesIndex);
                Pony.SetNeckItem(beginNeckItemIndex);
                Pony.SetEarring(beginEarringIndex);
                Pony.SetChestItem(beginChestItemIndex);
                Pony.SetHandItem(beginHandItemIndex);
                Pony.SetLegItem(beginLegItemIndex);
                Pony.SetFaceItem(beginFaceItemIndex);
            } else
            {
                // No Set* calls are needed on commit because the handlers already applied each
                // choice to the pony; only the saved data is updated.
                var data = Pony.ponyData;
                // The saved color is read from the bundle the picker edits.
                data.HairColor = ColorPicker.ColorizableObject.Color;
                data.HairstyleIndex = currentHairIndex;
                data.CutieMarkIndex = currentCutieMarkIndex;
                data.HatIndex = currentHatIndex;
                data.GlassesIndex = currentGlassesIndex;
                data.NeckIndex = currentNeckItemIndex;
                data.EarringIndex = currentEarringIndex;
                data.ChestItemIndex = currentChestItemIndex;
                data.HandItemIndex = currentHandItemIndex;
                data.LegItemIndex = currentLegItemIndex;
                data.FaceItemIndex = currentFaceItemIndex;

                // Runs after the indices are written but uses the same current indices and price
                // text flags as the last total shown, so the amount charged matches it unless the
                // catch blocks clamp an index.
                MasterOfCoin.Instance.CoinValue.AddValue(-CalculatePrice());
            }



            // Gives mouse panning back to the camera that Begin disabled.
            var camera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
            camera.MouseInputEnabled = true;

            // Flight, turned off in Begin, is turned back on in both branches.
            Pony.CanFly = true;
            // Cleared so the next session starts only through Begin.
            Pony = null;

            // Returns to play only when a GameStateManager exists, mirroring the guard in Begin.
            if (GameStateManager.Instance != null)
                GameStateManager.Instance.SetPlayState();
        }
    }
}
