/*
 * Drives the pony-creation screen: it randomizes a pony, sends race toggles and colour picks to
 * it, and on confirmation stores it in the saved game data. Awake reads the saved scene data, and
 * its presence picks the mode. With scene data, creation costs coins and the pony is placed in
 * that scene at the camera's X. Without it, creation is free and the pony goes to HomeScene. Start
 * prepares and randomizes the pony and shows the price in the paid mode. Yes checks the balance,
 * begins the location change, charges, calls Apply and saves, while Prev only leaves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Ponies;
using Random = UnityEngine.Random;
using Assets.Scripts.Colorizables;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.DataLoaders;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Pony;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Managers
{
    public class PonyCreationManager : MonoBehaviour
    {
        public Ponies.Pony ponyToCreate;

        public Button RandomButton;
        public Toggle[] ColorButtons;
        public Toggle[] RaceButtons;
        public HSLColorPicker colorPicker;

        /// <summary>
        /// Stays null when no save source exists or the source holds no game data; null selects the
        /// free mode in Start, both buttons and Apply.
        /// </summary>
        private SceneData sceneData;

        public Button PrevButton;
        public Button YesButton;

        public GameObject CoinUI;
        public Text PriceText;

        private void Awake()
        {
            if (DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>().SourceExists)
            {
                var data = DataSaveManager.Instance.GetData<PPNGameData>();

                if (data != null)
                {
                    sceneData = data.SceneData;
                }
            }

            PrevButton.onClick.AddListener(OnPrevButtonClick);
            YesButton.onClick.AddListener(OnYesButtonClick);

            // Слушатели на изменения в Toggle
            RaceButtons[0].onValueChanged.AddListener(delegate (bool value)
            {
                // The bool is ignored, so this race is set whenever this toggle changes state,
                // whether it turns on or off.
                ponyToCreate.SetRace(Race.Earth);
            });
            RaceButtons[1].onValueChanged.AddListener(delegate (bool value)
            {
                ponyToCreate.SetRace(Race.Pegas);
            });
            RaceButtons[2].onValueChanged.AddListener(delegate (bool value)
            {
                ponyToCreate.SetRace(Race.Unicorn);
            });
            RaceButtons[3].onValueChanged.AddListener(delegate (bool value)
            {
                ponyToCreate.SetRace(Race.Pegicorn);
            });
        }

        private void Start()
        {
            ponyToCreate.OnStartCeration();

            RandomCreation();

            if (sceneData != null)
            {
                CoinUI.SetActive(true);

                // The price is shown as the creation price followed by an @ character, only in the
                // paid mode and together with the coin UI.
                PriceText.text = (GamePonyCreator.PonyCreationPrice + "@");

                PriceText.gameObject.SetActive(true);
            }
        }

        public void OnPrevButtonClick()
        {
            string destination;

            // Back returns to the scene that opened the creator, or to MainMenu in the free mode;
            // Apply is not called, so no pony is stored.
            if (sceneData != null)
                destination = sceneData.SceneName;
            else
                destination = "MainMenu";

            LocationChangeManager.Instance.BeginChangeLocation(destination, true);
        }

        public void OnYesButtonClick()
        {
            // A paid creation needs a balance that covers the price; otherwise Yes does nothing.
            if (sceneData != null && !MasterOfCoin.Instance.CoinEnough(GamePonyCreator.PonyCreationPrice))
                return;

            string destination;

            // Unlike Back, the free mode continues to HomeScene, which is also where Apply places
            // the pony.
            if (sceneData != null)
                destination = sceneData.SceneName;
            else
                destination = "HomeScene";

            LocationChangeManager.Instance.BeginChangeLocation(destination, true);

            // Only the paid mode is charged; a negative AddValue lowers the balance by the price.
            if (sceneData != null)
                MasterOfCoin.Instance.CoinValue.AddValue(-GamePonyCreator.PonyCreationPrice);

            // Apply runs after the location change has begun, as that loads the game data the pony
            // is added to.
            Apply();

            // The change saved before the pony was added and the price taken, so both are saved
            // here.
            DataSaveManager.Instance.Save();
        }

        public void RandomCreation()
        {

            // Integer Random.Range excludes the upper bound, so the index is 0 to 3, and it is
            // used both as the Race value and as the index into RaceButtons.
            int raceIndex = Random.Range(0, 4);

            ponyToCreate.SetRace((Race)raceIndex);

            // Turning the toggle on fires its Awake listener if its state changes, which calls
            // SetRace again with that toggle's race.
            RaceButtons[raceIndex].isOn = true;

            // Each colour toggle call starts a colour change on one bundle before the picker gets
            // a random RGB colour, each channel in 0 to 1, so each call must come before its
            // colour assignment.
            OnBodyColorToggle();
            // Установка случайного поттенка для тела
            colorPicker.Color = new UnityEngine.Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

            OnHairColorToggle();
            // Установка случайного поттенка для волос
            colorPicker.Color = new UnityEngine.Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

            OnEyesColorToggle();
            // Установка случайного поттенка для глаз
            colorPicker.Color = new UnityEngine.Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));


            // Body is selected again last and its toggle switched on, so the body bundle is the
            // one under change when randomizing ends.
            OnBodyColorToggle();
            ColorButtons[0].isOn = true;
        }

        /// <summary>
        /// The unused bool fits the Toggle.onValueChanged signature, and its default lets code call
        /// these with no argument, as RandomCreation does.
        /// </summary>
        public void OnBodyColorToggle(bool value = true)
        {
            ObjectColorChanger.Instance.BeginColorChange(ponyToCreate.GetBodyBundle());
        }

        public void OnHairColorToggle(bool value = true)
        {
            ObjectColorChanger.Instance.BeginColorChange(ponyToCreate.GetHairBundle());
        }

        public void OnEyesColorToggle(bool value = true)
        {
            ObjectColorChanger.Instance.BeginColorChange(ponyToCreate.GetEyesBundle());
        }

        public void Apply()
        {
            ponyToCreate.GetBodyBundle().OnColorApply();
            ponyToCreate.GetEyesBundle().OnColorApply();
            ponyToCreate.GetHairBundle().OnColorApply();

            // GetData is used without a null check, so the game data must already be loaded when
            // Apply runs.
            var poniesData = DataSaveManager.Instance.GetData<PPNGameData>().PoniesData;

            if (sceneData != null)
            {
                // In the paid mode only X is set from the camera, so the other position fields
                // keep their values.
                ponyToCreate.ponyData.Position.X = sceneData.CameraPositionX;
                ponyToCreate.ponyData.Location = sceneData.SceneName;
            }
            else
                ponyToCreate.ChangeLocation("HomeScene");

            ponyToCreate.OnEndCreation();

            // The new pony enters the list marked as in an egg, and this component is disabled so
            // it no longer receives Update calls.
            ponyToCreate.ponyData.InEgg = true;
            ponyToCreate.enabled = false;

            poniesData.Ponies.Add(ponyToCreate.ponyData);            
        }
    }
}
