/*
 * Builds the pony creation screen in code: a camera, a pony instance, and a canvas holding the
 * colour picker panel, the colour and race toggle groups and the buttons. An ObjectColorChanger
 * owns the picker panel, and the PonyCreationManager is given the same picker, the pony and every
 * toggle and button. The pony is instantiated before the manager is made.
 */
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;
using Ponies;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// The pony creation screen: a pony placed in the scene, the race and colour toggles, the colour
    /// picker and the Prev / Random / Yes buttons.
    /// </summary>
    public static class PonyCreationScene
    {
        public const string Name = "PonyCreation";

        /// <summary>
        /// Replaced on each Build, so it refers to the manager of the most recently built screen.
        /// </summary>
        public static PonyCreationManager Manager;

        public static void Build()
        {
            var camera = Make.Object<Camera>("MainCamera");
            // Camera.main finds the camera by this tag, and DraggableObject reads Camera.main in
            // Awake, so draggables need the tag to be set already.
            camera.tag = "MainCamera";
            // Ten units back from the z = 0 plane, so objects at depth 0 lie in front of the
            // camera.
            camera.transform.position = new Vector3(0f, 0f, -10f);

            // The pony comes first, so its Start builds its body before the manager's Start uses it.
            Pony pony = Object.Instantiate(Prefabs.Pony);
            pony.ponyData.Location = Name;

            Transform canvas = Make.Object<CanvasScaler>("Canvas").transform;
            GameObject pickerPanel = Make.Object("ColorPickerPanel", canvas);
            var colorChanger = Make.Object<ObjectColorChanger>("ObjectColorChanger");
            // ObjectColorChanger shows and hides this panel around each change, and the manager
            // below gets the same picker instance.
            colorChanger.ColorPicker = Make.ColorPicker("ColorPicker", pickerPanel.transform);
            colorChanger.UI = pickerPanel;

            Manager = Make.Object<PonyCreationManager>("PonyCreationManager");
            Manager.ponyToCreate = pony;
            Manager.colorPicker = colorChanger.ColorPicker;

            var colorGroup = Make.Object<ToggleGroup>("ColorButtons", canvas);
            Manager.ColorButtons = new[]
            {
                Make.Toggle("BodyColor", colorGroup.transform, colorGroup),
                Make.Toggle("HairColor", colorGroup.transform, colorGroup),
                Make.Toggle("EyesColor", colorGroup.transform, colorGroup),
            };
            // Listeners follow the array order: index 0 is body, 1 is hair and 2 is eyes.
            // Reordering the toggles means reordering these lines too.
            Manager.ColorButtons[0].onValueChanged.AddListener(Manager.OnBodyColorToggle);
            Manager.ColorButtons[1].onValueChanged.AddListener(Manager.OnHairColorToggle);
            Manager.ColorButtons[2].onValueChanged.AddListener(Manager.OnEyesColorToggle);

            var raceGroup = Make.Object<ToggleGroup>("RaceButtons", canvas);
            Manager.RaceButtons = new[]
            {
                Make.Toggle("Earth", raceGroup.transform, raceGroup),
                Make.Toggle("Pegas", raceGroup.transform, raceGroup),
                Make.Toggle("Unicorn", raceGroup.transform, raceGroup),
                Make.Toggle("Pegicorn", raceGroup.transform, raceGroup),
            };

            Manager.RandomButton = Make.Button("RandomButton", canvas, Manager.RandomCreation);
            Manager.PrevButton = Make.Button("PrevButton", canvas);
            Manager.YesButton = Make.Button("YesButton", canvas);
            Manager.CoinUI = Make.Image("CoinUI", canvas, false).gameObject;
            Manager.PriceText = Make.Text("PriceText", canvas, "", false);
        }
    }
}
